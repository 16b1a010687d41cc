/*
 * A list of PosError with static helpers that take the list by ref, create it on first use when it
 * is null, add to it and return it. Callers can therefore keep a null list until the first error.
 * ToString puts each error on its own line through PosError.ToString.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace dk.dalvilix.xmlediconverter.Error
{
    public class PosErrors : List<PosError>
    {
        /// <summary>
        /// Assigns through ref, so the caller's own variable receives the new list.
        /// </summary>
        static void secureRef(ref PosErrors errors)
        {
            if (errors == null)
                errors = new PosErrors();
        }

        public static PosErrors AddError(ref PosErrors errors, String errortext)
        {
            return AddError(ref errors, new PosError(errortext));
        }

        public static PosErrors AddError(ref PosErrors errors, long line, long pos, String errortext)
        {
            return AddError(ref errors, new PosError(line, pos, errortext));
        }

        public static PosErrors AddError(ref PosErrors errors, PosError error)
        {
            secureRef(ref errors);
            errors.Add(error);
            return errors;
        }

        public static PosErrors AddErrors(ref PosErrors errors, PosErrors posErrors)
        {
            secureRef(ref errors);
            errors.AddRange(posErrors);
            return errors;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            foreach (PosError error in this)
            {
                sb.AppendLine(error.ToString());
            }
            return sb.ToString();
        }

    }
}
