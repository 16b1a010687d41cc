/*
 * Process-wide lookup tables for EDI conversion, built once by getInstance under a lock and then
 * only read. Each table is keyed by message type and version, and some keys add a segment group or
 * a segment. Every lookup first tries the exact key, then the type with a wildcard version, then
 * wildcards for both, so more specific entries win over general ones. The tables give the XML
 * namespace, the hidden group for a segment, a group's parent group, whether position attributes
 * are used, and paired select/orderby paths for unordered content. Schema and stylesheet URIs are
 * derived from a namespace string by URI resolution.
 */
using System;
using System.Collections.Generic;
using dk.dalvilix.Util;

namespace dk.dalvilix.xmlediconverter.DOMEdi
{
    class DOMEdiQuickProperties
        : IDOMEdiParserProperties, IDomEdiConverterProperties
    {
        public const String LorbeTecNS_20040601 = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2004/06/01/";
        public const String LorbeTecNS_20050807 = "http://rep.oio.dk/sundcom.dk/lorbetec.dk/xml/schemas/2005/08/07/";
        public const String LorbeTecNS_20060701 = "http://rep.oio.dk/sundcom.dk/lorbetec.dk/xml/schemas/2006/07/01/";
        public const String LorbeTecNS_20070201 = "http://rep.oio.dk/sundcom.dk/lorbetec.dk/xml/schemas/2007/02/01/";
        public const String LorbeTecNS_20080917 = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2008/09/17/";
        public const String LorbeTecNS_20090801 = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2009/08/01/";
        public const String LorbeTecNS_20100701 = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2010/07/01/";
        public const String LorbeTecNS_20110217 = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2011/02/17/";
        public const String LorbeTecNS_20110615 = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2011/06/15/";
        public const String LorbeTecNS_20110620 = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2011/06/20/";
        public const String LorbeTecNS_20120328 = "http://rep.oio.dk/lorbetec.dk/xml/schemas/2012/03/28/";
        public const String LorbeTecNS_Extended = "http://rep.oio.dk/lorbetec.dk/xml/schemas/extended/";

        /// <summary>
        /// Stored under the wildcard/wildcard namespace key, so GetRelatedNamespace returns it for
        /// any type and version without an entry of its own.
        /// </summary>
        private const String defaultNamespace = LorbeTecNS_20050807;

        /// <summary>
        /// Used as a literal key part, not a pattern; lookups find it only by building the wildcard
        /// key explicitly.
        /// </summary>
        private const String WILDCHAR = "*";

        /// <summary>
        /// Key (type, version, segment group, segment) maps to the name of the hidden group that
        /// segment leads into.
        /// </summary>
        static StrMultiKeyMap hiddenGrp;
        /// <summary>
        /// Key (type, version, segment group) maps to that group's parent group name.
        /// </summary>
        static StrMultiKeyMap parentGrp;
        /// <summary>
        /// Nullable so that an absent entry shows up as !HasValue and the lookup can fall back,
        /// which keeps it distinct from a stored false.
        /// </summary>
        static MultiKeyMap<bool?> usePositionAtt;
        static List<String> notComparable;
        /// <summary>
        /// Parallel to unOrderedOrderby: the same index pairs a select path with its ordering path,
        /// and addUnOrdered appends to both so their lengths stay equal.
        /// </summary>
        static List<String> unOrderedSelect;
        static List<String> unOrderedOrderby;

        /// <summary>
        /// Key (type, version) maps to the namespace string for that message variant.
        /// </summary>
        static StrMultiKeyMap edinamespace;


        /// <summary>
        /// Also acts as the "tables filled" flag, since all static tables are created and loaded in
        /// the same locked block that assigns it.
        /// </summary>
        static DOMEdiQuickProperties singleton = null;

        private DOMEdiQuickProperties() { }

        #region IDOMEdiParserProperties,IDomEdiConverterProperties Members

        public static DOMEdiQuickProperties getInstance()
        {
            // Every caller passes through the lock, so no caller gets the instance before all
            // tables are filled. The instance methods are the only readers of the tables, so they
            // never see an empty map.
            lock (typeof(DOMEdiQuickProperties)) {
                if (null == singleton) {
                    singleton = new DOMEdiQuickProperties();

                    // The tables must exist before the set/add calls below, because those write
                    // straight into them.
                    edinamespace = new StrMultiKeyMap();
                    hiddenGrp = new StrMultiKeyMap();
                    parentGrp = new StrMultiKeyMap();
                    usePositionAtt = new MultiKeyMap<bool?>();
                    notComparable = new List<String>();
                    unOrderedSelect = new List<String>();
                    unOrderedOrderby = new List<String>();

                    setEDINamespace("MEDPRE", "LMS015", LorbeTecNS_20040601);
                    // The final fallback for namespaces. For example, a MEDDIS message with a
                    // version not listed below finds neither (MEDDIS, version) nor (MEDDIS,
                    // wildcard) and gets defaultNamespace.
                    setEDINamespace(WILDCHAR, WILDCHAR, defaultNamespace);

                    setEDINamespace("MEDDIS", "D9134L", LorbeTecNS_20060701);
                    setEDINamespace("MEDREQ", "Q0131K", LorbeTecNS_20060701);
                    setEDINamespace("MEDREQ", "Q0131K", LorbeTecNS_20060701);

                    setEDINamespace("PRODAT", "A0137Z", LorbeTecNS_20070201);
                    setEDINamespace("PRODAT", "A0135Z", LorbeTecNS_20070201);
                    setEDINamespace("MEDDIS", "D0633L", LorbeTecNS_20070201);
                    setEDINamespace("MEDDIS", "D0733L", LorbeTecNS_20070201);
                    setEDINamespace("MEDDIS", "D0833L", LorbeTecNS_20070201);
                    setEDINamespace("MEDDIS", "D1033L", LorbeTecNS_20070201);
                    setEDINamespace("MEDDIS", "D1630C", LorbeTecNS_20070201);
                    setEDINamespace("MEDDIS", "D1830C", LorbeTecNS_20070201);
                    setEDINamespace("MEDREF", "H0630R", LorbeTecNS_20070201);
                    setEDINamespace("MEDREF", "H0730R", LorbeTecNS_20070201);
                    setEDINamespace("MEDREF", "H0830R", LorbeTecNS_20070201);
                    setEDINamespace("MEDREF", "H1030R", LorbeTecNS_20070201);
                    setEDINamespace("MEDREF", "H1230R", LorbeTecNS_20070201);
                    setEDINamespace("MEDRPT", "R0130K", LorbeTecNS_20070201);
                    setEDINamespace("MEDRPT", "R0230M", LorbeTecNS_20070201);
                    // Namespaces are set per exact version, and no type-level wildcard entry
                    // exists, so two versions of one type can resolve to different namespaces.
                    setEDINamespace("MEDDIS", "D1034L", LorbeTecNS_20080917);
                    setEDINamespace("MEDDIS", "D9034L", LorbeTecNS_20090801);
                    setEDINamespace("PRODAT", "A0138Z", LorbeTecNS_20100701);
                    setEDINamespace("MEDRUC", "U0131U", LorbeTecNS_20100701);
                    setEDINamespace("MEDRUC", "U0231U", LorbeTecNS_20100701);
                    setEDINamespace("MEDRUC", "U0331U", LorbeTecNS_20100701);
                    setEDINamespace("MEDRUC", "U0431U", LorbeTecNS_20100701);
                    setEDINamespace("MEDRUC", "U0631U", LorbeTecNS_20100701);
                    setEDINamespace("MEDRUC", "U0731U", LorbeTecNS_20100701);
                    setEDINamespace("MEDRUC", "U0831U", LorbeTecNS_20100701);
                    setEDINamespace("MEDRUC", "U1031U", LorbeTecNS_20100701);
                    setEDINamespace("MEDRUC", "U1131U", LorbeTecNS_20100701);
                    setEDINamespace("MEDDIS", "D3234L", LorbeTecNS_20110217);
                    setEDINamespace("MEDRPT", "R0431P", LorbeTecNS_20120328);
                    setEDINamespace("MEDBIN", "B0131X", LorbeTecNS_20120328);

                    // Hidden-group rules use a wildcard version, so they hold for every version of
                    // the type. For example, GetHiddenGrp("MEDRPT", "R0130K", "S16", "GIS") misses
                    // the exact key, hits (MEDRPT, wildcard, S16, GIS) and returns "S18".
                    setHiddenGrp("MEDRPT", WILDCHAR, "S16", "GIS", "S18");
                    setHiddenGrp("MEDRPT", WILDCHAR, "S18", "GIS", "S18");
                    setHiddenGrp("MEDRPT", WILDCHAR, "S20", "GIS", "S18");

                    setParentGrp("MEDRPT", WILDCHAR, "S20", "S18");

                    setHiddenGrp("MEDPRE", WILDCHAR, "BrevIndhold", "PNA", "S01");
                    setHiddenGrp("MEDPRE", WILDCHAR, "S01", "PNA", "S01");

                    setHiddenGrp("MEDPRE", WILDCHAR, "S01", "DTM", "S02");

                    setHiddenGrp("MEDPRE", WILDCHAR, "S02", "GIS", "S03");

                    setHiddenGrp("MEDPRE", WILDCHAR, "S02", "LIN", "S04");
                    setHiddenGrp("MEDPRE", WILDCHAR, "S03", "LIN", "S04");
                    // A LIN met while already inside S04 maps to S04 again, the same group as the
                    // current one.
                    setHiddenGrp("MEDPRE", WILDCHAR, "S04", "LIN", "S04");
                    setHiddenGrp("MEDPRE", WILDCHAR, "S06", "LIN", "S04");
                    setHiddenGrp("MEDPRE", WILDCHAR, "S07", "LIN", "S04");

                    setHiddenGrp("MEDPRE", WILDCHAR, "S04", "EQN", "S06");

                    setHiddenGrp("MEDPRE", WILDCHAR, "S04", "DSG", "S07");
                    setHiddenGrp("MEDPRE", WILDCHAR, "S06", "DSG", "S07");

                    setHiddenGrp("MEDPRE", WILDCHAR, "S04", "TOD", "S08");
                    setHiddenGrp("MEDPRE", WILDCHAR, "S06", "TOD", "S08");
                    setHiddenGrp("MEDPRE", WILDCHAR, "S07", "TOD", "S08");

                    setParentGrp("MEDPRE", WILDCHAR, "S06", "S04");
                    setParentGrp("MEDPRE", WILDCHAR, "S07", "S04");

                    setHiddenGrp("MEDRUC", WILDCHAR, "BrevIndhold", "MOA", "S01");

                    setHiddenGrp("MEDRUC", WILDCHAR, "S01", "NAD", "S02");

                    setHiddenGrp("MEDRUC", WILDCHAR, "S02", "CTI", "S03");
                    setHiddenGrp("MEDRUC", WILDCHAR, "S03", "BUS", "S05");

                    setHiddenGrp("MEDRUC", WILDCHAR, "S05", "PNA", "S07");

                    setHiddenGrp("MEDRUC", WILDCHAR, "S07", "CTI", "S10");

                    setHiddenGrp("MEDRUC", WILDCHAR, "S10", "PRC", "S12");

                    setHiddenGrp("MEDRUC", WILDCHAR, "S12", "RCS", "S14");

                    setHiddenGrp("MEDRUC", WILDCHAR, "S14", "NAD", "S15");

                    setHiddenGrp("MEDRUC", WILDCHAR, "S14", "CLI", "S17");
                    setHiddenGrp("MEDRUC", WILDCHAR, "S15", "CLI", "S17");

                    setHiddenGrp("MEDRUC", WILDCHAR, "S17", "RCS", "S19");

                    // S19 leads back to S17 on CLI and to S05 on BUS. Together with the parent
                    // entries, GetParentGrp(MEDRUC, any version, S19) gives S17, and asking again
                    // for S17 gives S05.
                    setHiddenGrp("MEDRUC", WILDCHAR, "S19", "CLI", "S17");

                    setHiddenGrp("MEDRUC", WILDCHAR, "S19", "BUS", "S05");

                    setParentGrp("MEDRUC", WILDCHAR, "S07", "S05");
                    setParentGrp("MEDRUC", WILDCHAR, "S10", "S05");
                    setParentGrp("MEDRUC", WILDCHAR, "S12", "S05");
                    setParentGrp("MEDRUC", WILDCHAR, "S14", "S05");
                    setParentGrp("MEDRUC", WILDCHAR, "S15", "S05");
                    setParentGrp("MEDRUC", WILDCHAR, "S17", "S05");
                    setParentGrp("MEDRUC", WILDCHAR, "S19", "S17");

                    setHiddenGrp("MEDREQ", WILDCHAR, "S15", "GIS", "S17");
                    setHiddenGrp("MEDREQ", WILDCHAR, "S17", "GIS", "S17");

                    setHiddenGrp("PRODAT", WILDCHAR, "BrevIndhold", "RFF", "S03");

                    setHiddenGrp("PRODAT", WILDCHAR, "S03", "NAD", "S04");

                    setHiddenGrp("PRODAT", WILDCHAR, "S04", "LIN", "S08");

                    setHiddenGrp("PRODAT", WILDCHAR, "S08", "IMD", "S09");
                    setHiddenGrp("PRODAT", WILDCHAR, "S09", "LIN", "S08");

                    setParentGrp("PRODAT", WILDCHAR, "S09", "S08");

                    // Only PRODAT is switched off, for all versions. Every other type finds no
                    // entry at any level, so UsePositionAttributes returns its default of true.
                    setUsePositionAttribute("PRODAT", WILDCHAR, false);

                    // Each select path keeps only Brev elements whose UNH Elm[2]/SubElm[1] equals
                    // the type name. The paired path is relative to each selected segment and
                    // serves as its ordering key.
                    addUnOrdered("Edifact/Brev[UNH/Elm[2]/SubElm[1]='MEDREF']/BrevIndhold/S12/FTX", "Elm[1]/SubElm[1]");
                    addUnOrdered("Edifact/Brev[UNH/Elm[2]/SubElm[1]='MEDPRE']/BrevIndhold/S02/FTX", "Elm[1]/SubElm[1]");
                    addUnOrdered("Edifact/Brev[UNH/Elm[2]/SubElm[1]='MEDPRE']/BrevIndhold/S04/IMD", "Elm[2]/SubElm[1]");
                    addUnOrdered("Edifact/Brev[UNH/Elm[2]/SubElm[1]='MEDPRE']/BrevIndhold/S04/MEA", "Elm[1]/SubElm[1]");
                }
            }
            return singleton;
        }

        static void setEDINamespace(string editype, string ediversion, string ns)
        {
            // The key order (type, version) must match the arrays built in GetRelatedNamespace, or
            // lookups will miss.
            edinamespace.put(new object[] { editype, ediversion }, ns);
        }
        static void setHiddenGrp(string editype, string ediversion, string segmentgrp, string segment, string hiddengrp)
        {
            // The key order (type, version, group, segment) must match the arrays built in
            // GetHiddenGrp.
            hiddenGrp.put(new object[] { editype, ediversion, segmentgrp, segment }, hiddengrp);
        }
        static void setUsePositionAttribute(string editype, string ediversion, bool value)
        {
            usePositionAtt.put(new object[] { editype, ediversion }, value);
        }
        static void setParentGrp(string editype, string ediversion, string segmentgrp, string parentgrp)
        {
            parentGrp.put(new object[] { editype, ediversion, segmentgrp }, parentgrp);
        }

        /// <summary>
        /// Returns null when none of the three keys has an entry. That is the case for every
        /// combination not registered above, such as any segment of a type with no rules.
        /// </summary>
        public string GetHiddenGrp(string editype, string ediversion, string segmentgrp, string segment)
        {
            var res = hiddenGrp.get(new object[] { editype, ediversion, segmentgrp, segment });
            if (null == res) {
                res = hiddenGrp.get(new object[] { editype, WILDCHAR, segmentgrp, segment });
            }
            if (null == res) {
                res = hiddenGrp.get(new object[] { WILDCHAR, WILDCHAR, segmentgrp, segment });
            }
            return res;
        }

        /// <summary>
        /// Same three-step fallback as GetHiddenGrp, with the key ending at the segment group. It
        /// returns null when the group has no registered parent.
        /// </summary>
        public string GetParentGrp(string editype, string ediversion, string segmentgrp)
        {
            var res = parentGrp.get(new object[] { editype, ediversion, segmentgrp });
            if (null == res) {
                res = parentGrp.get(new object[] { editype, WILDCHAR, segmentgrp });
            }
            if (null == res) {
                res = parentGrp.get(new object[] { WILDCHAR, WILDCHAR, segmentgrp });
            }
            return res;
        }

        public int getNotComparableCount()
        {
            return notComparable.Count;
        }
        /// <summary>
        /// idx must be below getNotComparableCount(), or List's indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string getNotComparableSelect(int idx)
        {
            return notComparable[idx];
        }
        static void addUnOrdered(string select, string orderby)
        {
            unOrderedSelect.Add(select);
            unOrderedOrderby.Add(orderby);
        }
        /// <summary>
        /// Each index below this count is valid for both getUnOrderedSelect and
        /// getUnOrderedOrderby, and the two calls refer to the same rule.
        /// </summary>
        public int getUnOrderedCount()
        {
            return unOrderedSelect.Count;
        }
        public string getUnOrderedSelect(int idx)
        {
            return unOrderedSelect[idx];
        }
        public string getUnOrderedOrderby(int idx)
        {
            return unOrderedOrderby[idx];
        }

        /// <summary>
        /// Because the wildcard/wildcard entry is always registered, an unknown type or version
        /// still resolves to defaultNamespace.
        /// </summary>
        public String GetRelatedNamespace(string editype, string ediversion)
        {
            object res = edinamespace.get(new object[] { editype, ediversion });
            if (null == res) {
                res = edinamespace.get(new object[] { editype, WILDCHAR });
            }
            if (null == res) {
                res = edinamespace.get(new object[] { WILDCHAR, WILDCHAR });
            }
            return (String)res;
        }

        /// <summary>
        /// For example, ("PRODAT", "A0137Z") misses the exact key and finds false at (PRODAT,
        /// wildcard), so the result is false. ("MEDPRE", "LMS015") finds nothing at any level and
        /// keeps true.
        /// </summary>
        public bool UsePositionAttributes(string editype, string ediversion)
        {
            bool res = true;
            bool? val = usePositionAtt.get(new object[] { editype, ediversion });
            if (!val.HasValue) {
                val = usePositionAtt.get(new object[] { editype, WILDCHAR });
            }
            if (!val.HasValue) {
                val = usePositionAtt.get(new object[] { WILDCHAR, WILDCHAR });
            }
            if (val.HasValue) {
                res = val.Value;
            }
            return res;
        }

        #region IDomEdiConverterProperties Members

        public System.Uri GetSchemaUri(string ns)
        {
            // Relative resolution appends "Emessage.xsd" as a new last path segment only because
            // the namespace strings end in "/". Without the trailing slash, the namespace's last
            // segment would be replaced.
            return new System.Uri(new Uri(ns), "Emessage.xsd");
        }

        public System.Uri GetXml112EmessageUri(string ns)
        {
            // Replace changes every "schemas" in the namespace to "xslts", so the stylesheet sits
            // in the matching version folder of a parallel tree, under edi2xml.
            return new System.Uri(new Uri(ns.Replace("schemas", "xslts")), "edi2xml/xml11_2_emessage.xslt");
        }

        public System.Uri GetEmessage2Xml11Uri(string ns)
        {
            return new System.Uri(new Uri(ns.Replace("schemas", "xslts")), "xml2edi/emessage_2_xml11.xslt");
        }

        public System.Uri GetViewEmessageUri(string ns)
        {
            // The result does not depend on ns; each namespace maps to the same fixed stylesheet
            // address.
            return new System.Uri(new Uri("http://rep.oio.dk/sundcom.dk/lorbetec.dk/xml/"), "viewemessage.xslt");
        }

        public System.Uri GetShowEmessageUri(string ns)
        {
            return new System.Uri(new Uri("http://rep.oio.dk/sundcom.dk/lorbetec.dk/xml/"), "showemessage.xslt");
        }

        #endregion

        #endregion
    }
}
