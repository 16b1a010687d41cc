/*
 * Generic base class that raises property-change notifications and makes shallow copies typed as
 * T.
 */
namespace oio.lorbetec.plo._2009._12._31 {
    using System.ComponentModel;
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="urn:oio:lorbetec:plo:2009.12.31")]
    public class PRINOMEXEntityBase<T> : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;
        
        // Create the OnPropertyChanged method to raise the event 
        public virtual void OnPropertyChanged(string propertyName) {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null)) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual T Clone() {
            // The copy is shallow, so referenced objects are shared, and the cast throws unless
            // this instance is a T.
            return (T)this.MemberwiseClone();
        }
    }
}
