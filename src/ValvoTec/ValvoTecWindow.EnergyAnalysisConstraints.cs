/*
 * Reads energy-analysis settings for one project from the resolved case document and turns them
 * into a list of back-door messages plus two out values. Each setting is looked up through a
 * moniker built from the project key. Each value is parsed, range-checked or compared with
 * "1"/"0", and replaced by a default when it is missing or invalid. The flags that depend on the
 * pinch setting are added only when that setting is on.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Belnelia.EnergyAnalysis.ClassLibrary;
using Belnelia.EnergyAnalysis.UserInterface;

namespace ValvoTec
{
    public partial class ValvoTecWindow
    {
        /// <summary>
        /// Fills all three outputs on every path. The order of messages in msgCollection follows
        /// the order of the Add calls below.
        /// </summary>
        private void PrepareEnergyAnalysisConstraints(string projectKey, out double deltTemp, out IList<string> selectedFlowsheets, out Collection<BackDoorMessage> msgCollection)
        {
            msgCollection = new Collection<BackDoorMessage>();
            // Returns the dictionary, or an empty one, for result sections. Otherwise it returns
            // the first entry's value, or null when nothing is found. A failed container
            // resolution also yields null instead of throwing.
            Func<string, bool, dynamic> tryGetCaseValue = delegate(string path, bool isResultXmlSection)
            {
                try
                {
                    var caseDocument = this.Container.Resolve<CaseDocument>();
                    var dictionary = caseDocument != null ? caseDocument.GetValue(path, isResultXmlSection) : null;
                    if (isResultXmlSection)
                    {
                        return dictionary ?? new Dictionary<string, string>();
                    }

                    return (dictionary == null || dictionary.Count == 0) ? null : dictionary.First().Value;
                }
                catch (ResolutionFailedException)
                {
                    return null;
                }
            };
            // A null or missing value does not compare equal to "0", so anything except an
            // explicit "0" gives State "1".
            msgCollection.Add(new BackDoorMessage
            {
                MessageType = BackDoorMessageTypeEnum.UseIndirect,
                State = (string.Compare(tryGetCaseValue(DataMoniker.BuildMoniker(DataMonikerType.UseIndirect, projectKey), false), "0") == 0) ? "0" : "1"
            });

            double value = 0.0;
            double value2 = 0.9;
            // Tries the current culture first and then the invariant culture. For example, "0.5"
            // under a culture that uses a comma as the decimal separator fails the first parse and
            // succeeds on the second.
            if (!double.TryParse(tryGetCaseValue(DataMoniker.BuildMoniker(DataMonikerType.HeateExchangerMinDeltaT, projectKey), false), NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                if (!double.TryParse(tryGetCaseValue(DataMoniker.BuildMoniker(DataMonikerType.HeateExchangerMinDeltaT, projectKey), false), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    value = 0.0;
                }
            }

            // This setting only accepts 0 or 1, so a parsed 0.5 ends up as 0.
            if (value != 0.0 && value != 1.0)
            {
                value = 0.0;
            }

            msgCollection.Add(new BackDoorMessage
            {
                MessageType = BackDoorMessageTypeEnum.HEXChange,
                State = value
            });

            if (!double.TryParse(tryGetCaseValue(DataMoniker.BuildMoniker(DataMonikerType.HEXCoef, projectKey), false), NumberStyles.Float, CultureInfo.CurrentCulture, out value2))
            {
                if (!double.TryParse(tryGetCaseValue(DataMoniker.BuildMoniker(DataMonikerType.HEXCoef, projectKey), false), NumberStyles.Any, CultureInfo.InvariantCulture, out value2))
                {
                    value2 = 0.9;
                }
            }

            // Only values strictly between 0 and 1 are kept, so 1.0 or -0.2 become 0.9.
            if (value2 <= 0.0 || value2 >= 1.0)
            {
                value2 = 0.9;
            }

            msgCollection.Add(new BackDoorMessage
            {
                MessageType = BackDoorMessageTypeEnum.CostSavingPercent,
                State = value2
            });
            // Only the exact string "1" turns this on, and that choice is sent as the UseLogMeanT
            // state.
            bool usePinch = string.Compare(tryGetCaseValue(DataMoniker.BuildMoniker(DataMonikerType.UsePInch, projectKey), false), "1") == 0;
            msgCollection.Add(new BackDoorMessage
            {
                MessageType = BackDoorMessageTypeEnum.UseLogMeanT,
                State = usePinch ? "1" : "0"
            });

            // The pipe and pump messages are added only when their setting is exactly "1". No
            // message with State "0" is sent for them.
            if (usePinch)
            {
                if (string.Compare(tryGetCaseValue(DataMoniker.BuildMoniker(DataMonikerType.UsePipeCost, projectKey), false), "1") == 0)
                {
                    msgCollection.Add(new BackDoorMessage
                    {
                        MessageType = BackDoorMessageTypeEnum.DoCalculatePipeLength,
                        State = "1"
                    });
                }

                if (string.Compare(tryGetCaseValue(DataMoniker.BuildMoniker(DataMonikerType.UsePumpCost, projectKey), false), "1") == 0)
                {
                    msgCollection.Add(new BackDoorMessage
                    {
                        MessageType = BackDoorMessageTypeEnum.DoCalculatePumpHead,
                        State = "1"
                    });
                }

                // Falls back to 20 when the value is absent or not a number in either culture.
                msgCollection.Add(new BackDoorMessage
                {
                    MessageType = BackDoorMessageTypeEnum.DeltaTDegree,
                    State = ParseCaseDouble(tryGetCaseValue(DataMoniker.BuildMoniker(DataMonikerType.DeltaTDegrees, projectKey), false), 20.0)
                });
            }

            string projectKey2 = DataMoniker.BuildMoniker(DataMonikerType.AnnualHours, projectKey);
            // The value stored under the AnnualHours moniker is returned as deltTemp, falling back
            // to 10 when it is absent or unparsable.
            deltTemp = ParseCaseDouble(tryGetCaseValue(projectKey2, false), 10.0);
            projectKey2 = DataMoniker.BuildMoniker(DataMonikerType.SelectedFlowsheets, projectKey);
            // Comes from the flowsheet data source's current selection rather than from the case
            // document.
            selectedFlowsheets = FlowsheetDataSource.SelectedItems;
        }

        /// <summary>
        /// Returns fallback for null or unparsable text. It tries the current culture before the
        /// invariant culture, both with NumberStyles.Float, so group separators are rejected.
        /// </summary>
        private static double ParseCaseDouble(string text, double fallback)
        {
            double result;
            if (text != null && (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out result) || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result)))
            {
                return result;
            }

            return fallback;
        }
    }
}
