/*
 * Carries a form's screen state: a collection of parameters and an optional settings string, built
 * either empty or filled from a given sequence of parameters.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public class ApwnFormScreenState : ScreenState
    {
        /// <summary>
        /// Content visibility makes a designer serializer write the collection's items rather than
        /// replace the property, which matters because its setter is private.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CxvParameterCollection Parameters { get; private set; }

        [DefaultValue(null)]
        public string FormSettings { get; set; }

        #region Constructors

        public ApwnFormScreenState()
        {
            this.Parameters = new CxvParameterCollection();
        }

        public ApwnFormScreenState(IEnumerable<CxvParameter> parameters)
        {
            this.Parameters = new CxvParameterCollection();

            // A null sequence leaves the collection empty instead of throwing.
            if (parameters != null)
            {
                foreach (CxvParameter parameter in parameters)
                {
                    this.Parameters.Add(parameter);
                }
            }
        }

        #endregion
    }
}
