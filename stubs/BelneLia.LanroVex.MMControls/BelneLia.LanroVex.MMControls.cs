// Stand-in for the maker's model-manager controls (BelneLia.LanroVex.MMControls): view models and
// controls shared by the screens. Only the members the program calls.
using System.ComponentModel;
using BelneLia.Adb.Interfaces;

namespace BelneLia.LanroVex.MMControls
{
    /// <summary>Base of the screens' view models: raises PropertyChanged.</summary>
    public partial class MMViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>Gives the data-base root of the active document.</summary>
    public partial interface IAdbTopProvider
    {
        IAdbTop GetActiveAdbTop();
    }
}
