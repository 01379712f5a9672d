/*
 * Holds one scalar parameter with its units, its dataset and two string-to-string dictionaries.
 * Parameter, Units and Dataset are fixed by the constructor, while both dictionaries can be
 * replaced through their setters.
 */
namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    using System.Collections.Generic;

    public class ScalarDataItem
    {
        private Dictionary<string, string> _dicComponent = new Dictionary<string, string>();
        /// <summary>
        /// Not set by the constructor, so it stays empty until DicDBBank is assigned.
        /// </summary>
        private Dictionary<string, string> _dicDBBank = new Dictionary<string, string>();
        /// <summary>
        /// Stores the given dictionary instance itself rather than a copy, so later changes by the
        /// caller show here, and passing null leaves DicComponent null.
        /// </summary>
        public ScalarDataItem(string parameter, string units, string dataset, Dictionary<string,string> diccomponent)
        {
            this.Parameter = parameter;
            this.Units = units;
            this.Dataset = dataset;
            this.DicComponent = diccomponent;
        }

        public string Parameter { get; private set; }

        public string Units { get; private set; }

        public string Dataset { get; private set; }

        public Dictionary<string,string> DicComponent
        {
            get
            {
                return _dicComponent;
            }
            set
            {
                this._dicComponent = value;
            }
        }

        public Dictionary<string, string> DicDBBank
        {
            get
            {
                return _dicDBBank;
            }
            set
            {
                this._dicDBBank = value;
            }
        }
    }
}
