/*
 * Contract type with no members of its own; it carries only what its base class provides.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.Runtime.Serialization;
    
    
    [DataContractAttribute(Name="emptyElt", Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class emptyElt : PRINOMEXEntityBase<emptyElt> {
    }
}
