/*
 * Builds a tree of AstEdifact, AstBrev, segment groups, segments, elements and sub-elements from
 * the callbacks SEdiParser makes while it reads EDIFACT text. parse creates the SEdiParser with
 * this object as its handler. The callbacks then share the current-node fields to decide where
 * each new node is attached. UNB, UNH, UNT and UNZ open and close the interchange and its letters.
 * Other segments are placed into groups using the group names that props gives for the letter's
 * type and version. Envelope counts and ids are checked as UNT and UNZ end, and every problem goes
 * into a PosErrors value that parse hands back through its ref argument.
 */
using dk.dalvilix.xmlediconverter.DOMEdi;
using dk.dalvilix.xmlediconverter.EdiAst.Model;
using dk.dalvilix.xmlediconverter.EdiParser;
using dk.dalvilix.xmlediconverter.Error;
using dk.dalvilix.xmlediconverter.location;
using dk.dalvilix.xmlediparser.Edi;
using System.IO;


namespace dk.dalvilix.xmlediconverter.EdiAst.Parser {
  /// <summary>
  /// Adds to SEdiParserOptions the flags that decide whether a failed parse still returns a tree
  /// and which UNT and UNZ envelope checks are skipped.
  /// </summary>
  public class AstEdifactParserOptions : SEdiParserOptions {

    /// <summary>
    /// Only consulted when SEdiParser.parse returns false: true makes parse return the partial tree
    /// instead of null.
    /// </summary>
    public bool ReturnInvalidEdi { get; set; }
    /// <summary>
    /// Suppresses only the error for a UNT arriving when no letter is open; the UNT is left out of
    /// the tree either way.
    /// </summary>
    public bool IgnoreUNTDubletErrors { get; set; }
    /// <summary>
    /// These four flags each suppress one check in endSegment: the UNT segment count, the UNT
    /// letter id, the UNZ letter count and the UNZ kuvertid.
    /// </summary>
    public bool IgnoreUNTCountErrors { get; set; }
    public bool IgnoreUNTBrevIdErrors { get; set; }
    public bool IgnoreUNZCountErrors { get; set; }
    public bool IgnoreUNZKuvIdErrors { get; set; }

    /// <summary>
    /// All ten flags default to false; the first four go to the base options.
    /// </summary>
    public AstEdifactParserOptions() : this(false, false, false, false, false, false, false, false, false, false) {}
    public AstEdifactParserOptions(
      bool IgnoreCRLFinUNA,
      bool IgnoreCRLFafterESC,
      bool AllowEmptySegments,
      bool IgnoreEmptySegments,
      bool ReturnInvalidEdi,
      bool IgnoreUNTDubletErrors,
      bool IgnoreUNTCountErrors,
      bool IgnoreUNTBrevIdErrors,
      bool IgnoreUNZCountErrors,
      bool IgnoreUNZKuvIdErrors
    ) : base(IgnoreCRLFinUNA, IgnoreCRLFafterESC, AllowEmptySegments, IgnoreEmptySegments) {
      this.ReturnInvalidEdi = ReturnInvalidEdi;
      this.IgnoreUNTDubletErrors = IgnoreUNTDubletErrors;
      this.IgnoreUNTCountErrors = IgnoreUNTCountErrors;
      this.IgnoreUNTBrevIdErrors = IgnoreUNTBrevIdErrors;
      this.IgnoreUNZCountErrors = IgnoreUNZCountErrors;
      this.IgnoreUNZKuvIdErrors = IgnoreUNZKuvIdErrors;
    }
  }

  /// <summary>
  /// Elements and sub-elements are attached to whatever currentSegment and currentElm hold, so each
  /// segment's startSegment must come before its element callbacks, and endSegment must follow
  /// them.
  /// </summary>
  public class AstEdifactParser : ISEDIParserHandler {

    /// <summary>
    /// Fixed error texts; the count and id mismatch messages for UNT and UNZ are built inline in
    /// endSegment.
    /// </summary>
    private const string ERRORTEXT_INTET_BREVNR_I_UNH               = "Der er ikke angivet et brevnr i UNH";
    private const string ERRORTEXT_INGEN_BREVVERSION_I_UNH          = "Der er ikke angivet en brevversion i UNH";
    private const string ERRORTEXT_INGEN_BREVTYPE_I_UNH             = "Der er ikke angivet en brevtype i UNH";
    private const string ERRORTEXT_INTET_KUVERTNR_I_UNB             = "Der er ikke angivet et kuvertnr i UNB";
    private const string ERRORTEXT_KAN_IKKE_FINDE                   = "Kan ikke finde:";
    private const string ERRORTEXT_UVENTET_SEGMENT                  = "Uventet segment:";
    private const string ERRORTEXT_UVENTET_UNZ                      = "Uventet UNZ"; 
    private const string ERRORTEXT_UVENTET_UNT                      = "Uventet UNT";
    private const string ERRORTEXT_UVENTET_UNH                      = "Uventet UNH";
    private const string ERRORTEXT_UVENTET_UNB                      = "Uventet UNB";
    private const string ERRORTEXT_ET_UNZ_I_EN_EDIFACT              = "Der skal være præcist ét UNZ segment i en edifact"; 

    /// <summary>
    /// Created anew in each parse; its getlineno and getcharno supply the position stored on every
    /// node and error.
    /// </summary>
    private ISEdiParser parser;

    private AstEdifactParserOptions options;

    /// <summary>
    /// Answers the hidden-group and parent-group lookups keyed by letter type and version; defaults
    /// to DOMEdiQuickProperties.getInstance().
    /// </summary>
    private IDOMEdiParserProperties props;

    /// <summary>
    /// Working copy of the caller's error list, passed by ref to AddError and copied back to the
    /// caller when parse ends.
    /// </summary>
    private PosErrors errors;

    /// <summary>
    /// First interchange closed by UNZ; this is what parse returns on success.
    /// </summary>
    private AstEdifact edifact;

    /// <summary>
    /// Interchange opened by UNB and not yet closed by UNZ, null otherwise.
    /// </summary>
    private AstEdifact currentEdifact;

    /// <summary>
    /// Letter between an accepted UNH and its UNT; while null, any non-envelope segment is reported
    /// as unexpected.
    /// </summary>
    private AstBrev currentBrev;

    /// <summary>
    /// Group that receives the next plain segment; starts as the letter's BrevIndhold and moves as
    /// groups open.
    /// </summary>
    private AstSegmentGroup currentSegGrp;
    
    /// <summary>
    /// Node the next elements attach to; for a group-opening segment this is the group node itself.
    /// </summary>
    private AstSegment currentSegment;

    private AstElement currentElm;

    private AstSubElement currentSubElement;

    /// <summary>
    /// Set in endSegment from UNB and UNH: brevtype and brevversion key the props lookups, while
    /// kuvertid and brevid are compared with the values in UNZ and UNT.
    /// </summary>
    private string kuvertid;
    private string brevtype;
    private string brevversion;
    private string brevid;

    /// <summary>
    /// brevno counts letters accepted since the last UNB; segno counts the segments of the current
    /// letter with UNH as 1.
    /// </summary>
    private int brevno;
    private int segno;
    private int elmno;
    private int subelmno;

    /// <summary>
    /// Clears only the current-node and id fields; edifact is reset in parse, brevno at UNB and
    /// segno at UNH.
    /// </summary>
    public void startEDI() {

      currentEdifact = null;
      currentBrev = null;
      currentSegGrp = null;
      currentSegment = null;
      currentElm = null;
      currentSubElement = null;

      kuvertid = null;
      brevtype = null;
      brevversion = null;
      brevid = null;

    }

    public void endEDI() {
    }

    /// <summary>
    /// The UNA string is not stored in the tree.
    /// </summary>
    public void una(string reservedchars) {
    }

    public void startSegment(string type) {
      // Counted for every segment, including ones reported as unexpected, so such segments still
      // affect the UNT count.
      segno++;
      elmno = 0;

      currentSegment = new AstSegment(type);
      setLocation(currentSegment);
      // A second UNB while an interchange is open is reported and not linked into the tree, though
      // its elements are still collected on it as currentSegment.
      if ("UNB".Equals(type)) {
        if (currentEdifact != null) {
          //unz mangler
          PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), ERRORTEXT_UVENTET_UNB);
        }
        else {
          currentEdifact = new AstEdifact();
          setLocation(currentEdifact);
          currentEdifact.Unb = currentSegment;
          currentSegment.Parent = currentEdifact;

          // The letter count restarts for each interchange.
          brevno = 0;
        }
      }
      else if ("UNH".Equals(type)) {
        // A UNH is accepted only inside an interchange and with no letter open.
        if (currentEdifact == null || currentBrev != null) {
          //ingen unb eller unt mangler
          PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), ERRORTEXT_UVENTET_UNH);
        }
        else {
          currentBrev = new AstBrev();
          setLocation(currentBrev);
          currentEdifact.Breve.Add(currentBrev);
          currentBrev.Parent = currentEdifact;
          currentBrev.Unh = currentSegment;
          // Plain segments of the new letter go straight into its BrevIndhold until a group opens.
          currentSegGrp = currentBrev.BrevIndhold;

          brevno++;
          // UNH counts as 1, so for UNH, BGM, UNT the counter reads 3 when UNT ends.
          segno = 1;
        }
      }
      else if ("UNT".Equals(type)) {
        // A UNT with no open letter is also left out of the tree.
        if (currentBrev == null) {
          //unh mangler
          if (!options.IgnoreUNTDubletErrors) {
            PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), ERRORTEXT_UVENTET_UNT);
          }
        }
        else {
          currentBrev.Unt = currentSegment;
          currentSegment.Parent = currentBrev;
          // Closing the letter here means segments between this UNT and the next UNH are reported
          // as unexpected.
          currentBrev = null;
          currentSegGrp = null;
        }
      }
      else if ("UNZ".Equals(type)) {
        // A UNZ with no open interchange is reported and left out of the tree.
        if (currentEdifact == null) {
          //unt mangler
          PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), ERRORTEXT_UVENTET_UNZ);
        }
        else {
          currentEdifact.Unz = currentSegment;
          currentSegment.Parent = currentEdifact;
          // Only an interchange closed by UNZ is stored as the result; a second one is reported
          // and the first kept.
          if (edifact != null) {
            PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), ERRORTEXT_ET_UNZ_I_EN_EDIFACT);
          }
          else {
            edifact = currentEdifact;
          }
          currentEdifact = null;
        }
      }
      else if (currentBrev == null) {
        // A segment or group outside a letter is reported and left out of the tree.
        PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), ERRORTEXT_UVENTET_SEGMENT + type);
      }
      else {
        // Inside a letter, a segment that EdiUtils.isseggrp marks as a group opener becomes a new
        // group node. A plain segment goes into the current group, or into a new hidden group when
        // props names one for it.
        AstSegmentGroup newSegGrp = null;
        if (EdiUtils.isseggrp(type)) {
          newSegGrp = new AstSegmentGroup(type);
          setLocation(newSegGrp);
          // The group replaces currentSegment so the opening segment's elements are stored on the
          // group itself.
          currentSegment = newSegGrp;
        }
        else {
          // currentSegment is already the new segment here, so the lookup asks about this segment
          // within the current group for the letter's type and version.
          string seggrptype = currentSegGrp.Name;
          string segtype = currentSegment.Name;

          string hidpar = props.GetHiddenGrp(brevtype, brevversion, seggrptype, segtype);
          if (hidpar != null) {
            newSegGrp = new AstSegmentGroup(hidpar);
            setLocation(newSegGrp);
            // A hidden group is placed below exactly like a group opened by a segment.
            newSegGrp.IsHidden = true;
            newSegGrp.Segs.Add(currentSegment);
            currentSegment.Parent = newSegGrp;
          }
          else {
            currentSegGrp.Segs.Add(currentSegment);
            currentSegment.Parent = currentSegGrp;
          }
        }
        // The new group is placed under the parent named by props: under BrevIndhold when there is
        // none, otherwise under the nearest enclosing group of that name, and it becomes the
        // current group.
        if (newSegGrp != null) {
          string type4grp = newSegGrp.Name;
          string parentgrp = props.GetParentGrp(brevtype, brevversion, type4grp);

          if (parentgrp == null) {
            currentSegGrp = newSegGrp;
            currentBrev.BrevIndhold.Segs.Add(currentSegGrp);
            currentSegGrp.Parent = currentBrev.BrevIndhold;
          }
          else {
            // Example: with group B open inside A inside BrevIndhold, a new group C whose parent
            // is A walks from B up to A and is added under A.
            AstSegmentGroup ancestor = currentSegGrp;
            // The walk stops at BrevIndhold, so a parent name that is not found leaves ancestor at
            // the letter content; the error is reported and the group is still attached there.
            while (ancestor != currentBrev.BrevIndhold && !(ancestor.Name.Equals(parentgrp))) {
              ancestor = ancestor.Parent as AstSegmentGroup;
            }
            if (!ancestor.Name.Equals(parentgrp)) {
              PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), ERRORTEXT_KAN_IKKE_FINDE + parentgrp);
            }
            currentSegGrp = newSegGrp;
            ancestor.Segs.Add(currentSegGrp);
            currentSegGrp.Parent = ancestor;
          }
        }
      }
    }
    /// <summary>
    /// Stamps the parser's current line and character position on the node.
    /// </summary>
    void setLocation(AstObject astObject) {
      astObject.Location = new Location(parser.getlineno(), parser.getcharno());
    }

    /// <summary>
    /// Runs after the segment's elements are attached, so values read here are complete.
    /// </summary>
    public void endSegment(string type) {
      // An ignored second UNB (see startSegment) does not replace the envelope id.
      if ("UNB".Equals(type) && currentSegment == currentEdifact.Unb) {
        kuvertid = currentSegment.Value(4,0) ?? "";
        // A missing kuvertid is read as empty and reported.
        if (kuvertid.Equals("")) {
          PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), ERRORTEXT_INTET_KUVERTNR_I_UNB);
        }
      }
      else if ("UNH".Equals(type) && currentBrev != null && currentSegment == currentBrev.Unh) {
        // Type, version and id from the UNH that opened the letter (not an ignored one); these key
        // the group lookups for the rest of the letter.
        brevtype    = currentSegment.Value(1,0) ?? "";
        brevversion = currentSegment.Value(1,4) ?? "";
        brevid     = currentSegment.Value(0,0) ?? "";
        if (brevtype.Equals("")) {
          PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), ERRORTEXT_INGEN_BREVTYPE_I_UNH);
        }
        if (brevversion.Equals("")) {
          PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), ERRORTEXT_INGEN_BREVVERSION_I_UNH);
        }
        if (brevid.Equals("")) {
          PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), ERRORTEXT_INTET_BREVNR_I_UNH);
        }
      }
      else if ("UNT".Equals(type)) {
        // int.TryParse sets c to 0 when the count is missing or not numeric, so such a UNT is
        // reported as giving 0 segments.
        int c = -1;
        int.TryParse(currentSegment.Value(0,0), out c);
        string brevIdT = currentSegment.Value(1,0);
        if (c != segno && !options.IgnoreUNTCountErrors) {
          PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), "Der er angivet " + c + " segmenter i UNT, der er " + segno);
        }
        // string.Equals accepts null on either side, so a missing id in UNT is compared without
        // throwing.
        if (!string.Equals(brevIdT, brevid) && !options.IgnoreUNTBrevIdErrors) {
          PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), "Brevnr i UNH er angivet som " + brevid + ", men i UNT er det angivet som " + brevIdT);
        }
        currentBrev = null;
        currentSegGrp = null;
        // Type and version are blanked when the letter closes; brevid keeps its value until the
        // next UNH.
        brevtype = "";
        brevversion = "";
      }
      else if ("UNZ".Equals(type)) {
        // This check also runs for a UNZ that had no open interchange. Example: two accepted
        // letters and a UNZ count of 3 give one error.
        int c = -1;
        int.TryParse(currentSegment.Value(0,0), out c);
        string kuvIdT = currentSegment.Value(1,0);
        if (c != brevno && !options.IgnoreUNZCountErrors) {
          PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), "Der er angivet " + c + " breve i UNZ, der er " + brevno);
        }
        if (!string.Equals(kuvIdT, kuvertid) && !options.IgnoreUNZKuvIdErrors) {
          PosErrors.AddError(ref errors, parser.getlineno(), parser.getcharno(), "Kuvertnr i UNB er angivet som " + kuvertid + ", men i UNZ er det angivet som " + kuvIdT);
        }
      }
    }

    /// <summary>
    /// The element is added to currentSegment, which may be a group node; elmno counts elements and
    /// subelmno restarts for each element.
    /// </summary>
    public void startElement() {
      elmno++;
      subelmno = 0;

      currentElm = new AstElement();
      setLocation(currentElm);
      currentSegment.Elms.Add(currentElm);
      currentElm.Parent = currentSegment;
    }

    public void endElement() {
    }

    /// <summary>
    /// Each call appends one sub-element to the current element, in arrival order.
    /// </summary>
    public void subElement(string text) {
      subelmno++;

      AstSubElement subelement = new AstSubElement();
      setLocation(subelement);
      subelement.Value += text;
      currentElm.Subelms.Add(subelement);
      subelement.Parent = currentElm;
    }

    /// <summary>
    /// Skipped characters are not recorded.
    /// </summary>
    public void skippedChars(string chars) {
      
    }

    /// <summary>
    /// Binary content becomes its own OBJ segment holding one element with one base64 sub-element.
    /// It is added to the current group when there is one, and segno is not incremented, so it does
    /// not count toward UNT.
    /// </summary>
    public void binaryElement(byte[] bin) {
      currentSegment = new AstSegment("OBJ", currentSegGrp);
      currentSegment.IsBinary = true;
      setLocation(currentSegment);
      currentElm = new AstElement(currentSegment);
      setLocation(currentElm);
      currentSubElement = new AstSubElement(currentElm);
      currentSubElement.IsBase64 = true;
      setLocation(currentSubElement);
      currentSubElement.Value +=  System.Convert.ToBase64String(bin);
      currentElm.Subelms.Add(currentSubElement);
      currentSegment.Elms.Add(currentElm);
      currentSegGrp?.Segs.Add(currentSegment);
    }

    /// <summary>
    /// Errors that SEdiParser reports itself go into the same list as the structural ones.
    /// </summary>
    public void error(PosError error) {
      PosErrors.AddError(ref errors, error);
    }

    /// <summary>
    /// Uses default options, with every flag false.
    /// </summary>
    public AstEdifact parse(TextReader r, IDOMEdiParserProperties props, ref PosErrors errors) {
      return parse(r, props, ref errors, null);
    }
    public AstEdifact parse(TextReader r, IDOMEdiParserProperties props, ref PosErrors errors, AstEdifactParserOptions options) {
      this.options = options ?? new AstEdifactParserOptions();

      // Cleared so a result from an earlier parse on this instance is never returned.
      edifact = null;

      this.errors = errors;
      parser = new SEdiParser(this, this.options);

      this.props = props ?? DOMEdiQuickProperties.getInstance();
      // On failure the result is null, unless ReturnInvalidEdi is set. In that case the completed
      // interchange is preferred, then the one still open, which may lack UNZ or be null.
      if (!parser.parse(r)) {
        if (!this.options.ReturnInvalidEdi) {
          edifact = null;
        }
        else {
          if (edifact == null) {
            edifact = currentEdifact;
          }
        }
      }

      // A successful parse returns edifact even when errors were recorded, and null when no UNZ
      // closed an interchange.
      errors = this.errors;
      return edifact;
    }

   }
}
