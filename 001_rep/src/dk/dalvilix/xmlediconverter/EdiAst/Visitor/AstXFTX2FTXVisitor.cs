/*
 * Rewrites each XFTX segment into FTX segments and rebuilds the groups around them, so that extra
 * FTX segments are spread over copies of their group. During the visit, a stack holds one
 * dictionary per open letter or group. Each dictionary maps an original node to the queue of nodes
 * that replace it. When a group ends, its own dictionary is turned into one or more copies of the
 * group, which are queued in the parent's dictionary. When a letter ends, its content is swapped
 * for the first queued copy. max caps how many FTX segments an XFTX may produce, from the
 * MaxOccurs values of the enclosing groups and the segment.
 */
using dk.dalvilix.xmlediconverter.EdiAst.Model;
using dk.dalvilix.xmlediconverter.Error;
using dk.dalvilix.xmlediconverter.location;
using dk.dalvilix.xmlediparser.Edi;
using System;
using System.Collections.Generic;
using System.Linq;


namespace dk.dalvilix.xmlediconverter.EdiAst.Visitor {
  public class AstXFTX2FTXVisitor : BasicAstVisitor {

    /**
     * Stack of collections of segments that should be replaced with other segments.
     * Each level on the Stack corresponds to a given seggrp.
     * The seggrp element added in the previous step is the one to be replaced by the one to be added in this step.
     * Example:
     * <pre>
     *  - LIN   [1–*]   seggrp1   [1-999]
     *      + XFTX      [1]         (all lines) 
     *      + FTX       [1-5]       (first line)
     *  - LIN   [1–*]   seggrp1   [1-999]
     *      + XFTX      [1]         (all lines) 
     *      + FTX       [1-5]       (second line)
     *  - LIN   [1–*]   seggrp1   [1-999]
     *      + XFTX      [1]         (all lines)
     *      + FTX       [1-5]       (third line)
     * </pre>
     */
    private Stack<Dictionary<AstSegment, Queue<AstSegment>>> replaceMap = new Stack<Dictionary<AstSegment, Queue<AstSegment>>>();

    /// <summary>
    /// Product of the MaxOccurs values along the current path, reset to 1 around letter content;
    /// multiplied on start and divided on end.
    /// </summary>
    private int max;
    /// <summary>
    /// AddError updates this field, so the caller reads the collected errors from it rather than
    /// from the ref passed in.
    /// </summary>
    public PosErrors errors;

    public AstXFTX2FTXVisitor(ref PosErrors errors) {
      this.errors = errors;
    }


    private void Push() {
      replaceMap.Push(new Dictionary<AstSegment, Queue<AstSegment>>());
    }
    private Dictionary<AstSegment, Queue<AstSegment>> Pop() {
      return replaceMap.Pop();
    }
    private Dictionary<AstSegment, Queue<AstSegment>> Peek() {
      return replaceMap.Peek();
    }

    /// <summary>
    /// Creates the queue on first use, so replacements for one node keep their order.
    /// </summary>
    private void Enqueue(Dictionary<AstSegment, Queue<AstSegment>> rep, AstSegment toBeReplaced, AstSegment withThis) {
      if (!rep.ContainsKey(toBeReplaced)) {
        rep[toBeReplaced] = new Queue<AstSegment>();
      }
      rep[toBeReplaced].Enqueue(withThis);
    }

    /// <summary>
    /// Removes an emptied queue, so MoreToReplace turns false once every queue is drained; returns
    /// null for a node with nothing queued.
    /// </summary>
    private AstSegment Dequeue(Dictionary<AstSegment, Queue<AstSegment>> rep, AstSegment toBeReplaced) {
      AstSegment have = null;

      if (rep.ContainsKey(toBeReplaced)) {
        have = rep[toBeReplaced].Dequeue();
        if (rep[toBeReplaced].Count == 0) {
          rep.Remove(toBeReplaced);
        }
      }

      return have;
    }

    private bool MoreToReplace(Dictionary<AstSegment, Queue<AstSegment>> rep) {
      return rep.Count > 0;
    }

    public override bool visitAstBrevStart(AstBrev astObject, object data) {
      Push();
      return true;
    }

    public override bool visitAstBrevEnd(AstBrev astObject, object data) {
      // More than one queued copy of the letter content cannot be placed, so an error is added and
      // only the first copy is used.
      Dictionary<AstSegment, Queue<AstSegment>> hereRep = Pop();

      if (hereRep.ContainsKey(astObject.BrevIndhold)) {
        Queue<AstSegment> replaceWithThisQ = hereRep[astObject.BrevIndhold];
        if (replaceWithThisQ.Count > 1) {
          PosErrors.AddError(ref errors, "Too much text in ftx segments");
        }
        astObject.BrevIndhold = replaceWithThisQ.Dequeue() as AstBrevIndhold;
      }

      return true;
    }


    public override bool visitAstBrevIndholdStart(AstBrevIndhold astObject, object data) {
      max = 1;
      return true;
    }

    public override bool visitAstBrevIndholdEnd(AstBrevIndhold astObject, object data) {
      max = 1;
      return true;
    }


    public override bool visitAstSegmentGroupStart(AstSegmentGroup astObject, object data) {
      // A null MaxOccurs on a group counts as 1.
      max *= astObject.MaxOccurs ?? 1;

      Push();
      // The dictionary is pushed before the children are visited, so their replacements land in
      // this group's dictionary.
      astObject.acceptAsSegmentOwner(this, data);
      return false; //do not visit recursively -- we do that manually here
    }

    public override bool visitAstSegmentGroupEnd(AstSegmentGroup astObject, object data) {
      // Each loop pass builds one copy of the group until every queued replacement is used. A
      // child with replacements takes up to its MaxOccurs of them (unbounded when null). Other
      // children are copied into the first copy, and into later copies only when their MinOccurs
      // is above 0. Example: a LIN group whose XFTX has MaxOccurs 1 and three queued FTX becomes
      // three group copies, each with one FTX and a LIN copy when LIN has MinOccurs 1.
      bool first = true;
      Dictionary<AstSegment, Queue<AstSegment>> hereRep = Pop();
      Dictionary<AstSegment, Queue<AstSegment>> parentRep = Peek();

      while (MoreToReplace(hereRep)) {
        AstSegmentGroup seggrpCopy = null;
        if (astObject is AstBrevIndhold) {
          // The copy of letter content stays an AstBrevIndhold so visitAstBrevEnd can assign it
          // back to the letter.
          seggrpCopy = new AstBrevIndhold();
        }
        else {
          seggrpCopy = new AstSegmentGroup(astObject.Name);
        }
        seggrpCopy.IsHidden = astObject.IsHidden;
        seggrpCopy.Location = astObject.Location;
        seggrpCopy.IsBinary = astObject.IsBinary;
        seggrpCopy.Elms = astObject.Elms.Select(e => e.Copy(seggrpCopy)).ToList();

        foreach (AstSegment child in astObject.Segs) {
          if (hereRep.ContainsKey(child)) {
            for (int i = 0; i < (child.MaxOccurs ?? int.MaxValue) && hereRep.ContainsKey(child); i++) {
              AstSegment replaceWithThis = Dequeue(hereRep, child);
              replaceWithThis.Parent = seggrpCopy;
              seggrpCopy.Segs.Add(replaceWithThis);
            }
          }
          else {
            if (first) {
              seggrpCopy.Segs.Add(child.Copy(seggrpCopy));
            }
            else {
              if ((child.MinOccurs ?? 0) > 0) {
                seggrpCopy.Segs.Add(child.Copy(seggrpCopy));
              }
            }
          }
        }

        Enqueue(parentRep, astObject, seggrpCopy);

        first = false;
      }

      max /= astObject.MaxOccurs ?? 1;

      return true;
    }

    public override bool visitAstSegmentStart(AstSegment astObject, object data) {
      // A segment without MaxOccurs counts as 9. Example: a group with MaxOccurs 3 and an XFTX
      // without it allow 27 FTX segments.
      max *= astObject.MaxOccurs ?? 9; // 9 is not really max ...

      return true;
    }

    public override bool visitAstSegmentEnd(AstSegment astObject, object data) {
      if (astObject.Name.Equals("XFTX")) {
        Dictionary<AstSegment, Queue<AstSegment>> parentRep = Peek();
        int cnt = 0;


        // XFTX elements come in fours (code, id, from code, text); each four produces FTX segments
        // from the texts in its fourth element.
        for (int eix = 0; eix < astObject.Elms.Count(); eix += 4) {
          AstElement ftncode = astObject.Elm(eix + 0);
          AstElement ftxid = astObject.Elm(eix + 1);
          AstElement fromcode = astObject.Elm(eix + 2);
          AstSubElement ftxtext = astObject.Elm(eix + 3).SubElm(0);

          //First place the code elements
          int maxop = ftxtext.MaxOccurs ?? 5;
          foreach (EdiUtils.FormattedText formattedText in ftxtext.FormattedTexts) {
            List<string> texts = EdiUtils.klipftx(formattedText.text, false);
            int tix = 0;
            // cnt runs across every four-element set of this XFTX, so max limits the total FTX
            // count for the segment.
            while (tix < texts.Count() && cnt < max) {
              cnt++;
              AstSegment ftx = new AstSegment("FTX");
              //0         0                1                 2          3                       4         5        6      
              //code   :: FTX "Ændring:":: "FFR":::Der        ::stjåles::et::ord:146
              ftx.Elm(0, true).SubElm(0, true).Value = ftncode.SubElm(0, true).Value;
              ftx.Elm(1, true).SubElm(0, true).Value = (new EdiUtils.Format(EdiUtils.Format.Default, formattedText.format)).ToString();
              ftx.Elm(2, true).SubElm(0, true).Value = fromcode.SubElm(0, true).Value;
              for (int i = 0; i < maxop && tix < texts.Count(); i++, tix++) {
                ftx.Elm(3, true).SubElm(i, true).Value = texts[tix];
              }
              Enqueue(parentRep, astObject, ftx);
            }
            // Pieces left once max is reached are each reported, not dropped silently.
            while (tix < texts.Count()) {
              PosErrors.AddError(ref errors, "Too much text in FTX+" + ftncode.SubElm(0, true).Value + "  " + texts[tix]);
              tix++;
            }
          }
        }
      }
      max /= astObject.MaxOccurs ?? 9;
      return true;
    }


  }
}
