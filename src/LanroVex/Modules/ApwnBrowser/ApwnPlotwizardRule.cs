namespace LanroVex.Modules.ApwnBrowser
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Provides rules to decide what type of plot control should be used.
    /// </summary>
    public class ApwnPlotwizardRule
    {

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether to use Plot Wizard Hierarchy.
        /// </summary>
        [DefaultValue(false)]
        public bool IsHierarchy { get; set; }

        /// <summary>
        /// Gets the ProgIds.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<string> ProgId { get; private set; }

        /// <summary>
        /// Gets or sets the context path.
        /// </summary>
        [DefaultValue(null)]
        public string ContextPath { get; set; }

        #endregion

        #region Ctor

        /// <summary>
        /// This constructor is needed for Serialization.
        /// </summary>
        public ApwnPlotwizardRule()
        {
            ProgId = new List<string>();
        }

        /// <summary>
        /// Constructor with parameter
        /// </summary>
        public ApwnPlotwizardRule(IEnumerable<string> progId)
        {
            if (progId == null)
            {
                ProgId = new List<string>();
            }
            else
            {
                ProgId = new List<string>(progId);
            }
        }

        #endregion // Ctor

        /// <summary>
        /// Gets the plot wizard rule subset from given int[] list.
        /// </summary>
        /// <param name="plotRule">plot rule string.</param>
        /// <param name="intlist">intlist which object needs tho be displayed.</param>
        /// <returns>The plot wizard rule subset.</returns>
        public static string GetIndexPlotWzRule(
            string plotRule,
            int[] intlist)
        {
            var retVal = string.Empty;
            try
            {
                if (plotRule == null)
                {
                    return null;
                }

                // Text layout: line 0 is the context path, line 1 the hierarchy flag "1" or "0",
                // and each line after that one ProgId, as written by ToString.
                string[] splittedPlotRule = plotRule.Split(new []{ '\n' });
                if (splittedPlotRule.Length <= 3)
                {
                    // With at most one ProgId line there is nothing to pick from, so the rule is
                    // returned unchanged.
                    return plotRule;
                }
                string str = string.Empty;
                foreach (int i in intlist)
                {
                    try
                    {
                        // Index i picks ProgId line i; indices outside the range are skipped.
                        // Example: lines "ctx","1","A","B","C" with {2,0} give "ctx\n1\nC\nA".
                        str = str + "\n" + splittedPlotRule[2 + i];
                    }
                    catch { }
                }
                retVal = string.Format("{0}\n{1}{2}", splittedPlotRule[0], splittedPlotRule[1], str);
            }
            catch
            {
                // Any other failure returns the input rule unchanged.
                retVal = plotRule;
            }

            return retVal;
        }

        /// <summary>
        /// Converts this instance to its equivalent string representation.
        /// </summary>
        /// <returns>The equivalent string representation.</returns>
        public override string ToString()
        {
            // No newline follows the last ProgId, so FromString gets no empty trailing item; empty
            // lines are dropped there in any case.
            var s = string.Format("{0}\n{1}\n", this.ContextPath, this.IsHierarchy ? "1" : "0");
            for (var i = 0; i < ProgId.Count; ++i)
            {
                s += ProgId[i];
                if (i != ProgId.Count - 1)
                {
                    s += "\n";
                }
            }
            return s;
        }

        /// <summary>
        /// Creates an instance of this class from a string representation.
        /// </summary>
        /// <param name="s">String representation of this instance.</param>
        /// <returns>An instance of <see cref="ApwnPlotwizardRule"/>.</returns>
        public static ApwnPlotwizardRule FromString(string s)
        {
            if (s == null) { return null; }

            var pwr = new ApwnPlotwizardRule();
            var arg = s.Split('\n');
            pwr.ContextPath = arg[0];
            // Fewer than two lines makes this indexing throw, and any value other than "1" reads
            // as false.
            pwr.IsHierarchy = arg[1].Equals("1");
            pwr.ProgId = new List<string>();
            for (int i = 2; i < arg.Length; ++i)
            {
                if (!string.IsNullOrEmpty(arg[i]))
                {
                    pwr.ProgId.Add(arg[i]);
                }
            }
            return pwr;
        }
    }
}
