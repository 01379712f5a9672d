/*
 * Translates fixed English status and error messages received as plain text into localized strings
 * from the EconomicAnalysisResouce resources. Each known message text is held in a private static
 * field, and the static constructor uses those texts as keys in a lookup table whose values are
 * the matching resource entries. LocalizateCostString then swaps an incoming message for its
 * translation when the text matches a key exactly. Text it doesn't know is passed through
 * unchanged, so callers always get something to display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneLia.LanroVex.Localization;

namespace BelneLia.LanroVex
{
    /// <summary>
    /// Holds only static state and has no instance members, so the lookup table is shared
    /// process-wide and built once by the runtime.
    /// </summary>
    internal class CostStringsFromIcarus
    {
        /// <summary>
        /// Keys are exact English message texts and values are localized texts, compared with the
        /// default ordinal, case-sensitive string comparer. Keys and values come from the
        /// constructor below and are never changed after it runs.
        /// </summary>
        private static Dictionary<String, String> HardCodeCostStrings = null;
        /// <summary>
        /// The costing status texts come in pairs or triples, such as "...ing...", "...ed" and
        /// "Failed ...ing". Each must match the incoming text character for character, including
        /// the trailing ellipsis, or no translation is found.
        /// </summary>
        private static String costActivating = "Costing: Activating...";
        private static String costActivated = "Costing: Activated";
        private static String costLoading = "Costing: Loading...";
        private static String costLoaded = "Costing: Loaded";
        private static String costFailedLoading = "Costing: Failed Loading";
        private static String costMapping = "Costing: Mapping...";
        private static String costMapped = "Costing: Mapped";
        private static String costFailedMapping = "Costing: Failed Mapping";
        private static String costSizing = "Costing: Sizing...";
        private static String costSized = "Costing: Sized";
        private static String costFailedSizing = "Costing: Failed Sizing";
        private static String costEvaluating = "Costing: Evaluating...";
        private static String costEvaluated = "Costing: Evaluated";
        private static String costFailedEvaluating = "Costing: Failed Evaluating";
        private static String costUnmapping = "Costing: Unmapping...";
        private static String costUnmapped = "Costing: Unmapped";
        private static String costFailedUnmapping = "Costing: Failed Unmapping";
        private static String costSimChanged = "Costing: Sim Changed";
        /// <summary>
        /// The key includes embedded newline characters and double spaces, so an incoming message
        /// must carry exactly the same line breaks and spacing to be translated.
        /// </summary>
        private static String StartErrorMessage = "Failed trying to start connection to Economic Evaluation engine.\n\nEconomic Engine is already running, either standalone (Icaruskb.exe) or as part of another\nsimulation (IcarusAdapterExe.exe).  Only one instance of Economic Evaluation can run at a time.";
        /// <summary>
        /// The failure texts are keys too. Any two fields with identical text would make Add throw
        /// in the static constructor and leave the type unusable.
        /// </summary>
        private static String FailStart = "Failed trying to start connection to Economic Evaluation";
        private static String FailOpen = "Failed trying to open or create a scenario";
        private static String FailClose = "Failed closing scenario in Economic Evalution program";
        private static String FailMarshall = "Failed trying to marshall interface in adapter for Economic Evaluation";
        private static String FailThread = "Failed trying to create thread in adapter for Economic Evaluation";
        private static String FailLoad = "Failed loading simulator data into Economic Evalution program";
        private static String FailLoadBlock = "Failed loading block data into Economic Evalution program";
        private static String FailMap = "Failed mapping unit operation blocks in Economic Evalution program";
        private static String FailSize = "Failed sizing unit operation blocks in Economic Evalution program";
        private static String FailEval = "Failed evaluating size and cost in Economic Evalution program";
        private static String FailSave = "Failed saving scenario in Economic Evalution program";
        private static String FailSaveAs = "Failed save as scenario in Economic Evalution program";
        private static String FailGetXML = "Failed getting XML from Economic Evalution program";
        private static String FailFindArchive = "Failed trying to find archive name";
        private static String FailFindProject = "Failed trying to find project name";
        private static String FailFindScenario = "Failed trying to find scenario name";
        private static String FailFindFile = "Failed trying to get file name";
        private static String FailDispEconRep = "Failed trying to open Economics Report";
        /// <summary>
        /// The trailing space is part of the key. Only this exact text matches, so a message with
        /// anything appended, such as a directory name, is returned untranslated.
        /// </summary>
        private static String Failstatic = "Cannot start costing. You do not have write access to directory ";
        /// <summary>
        ///Static method used to localize the trings comming from Icaru 
        /// </summary>
        /// <param name="strFromicaru"></param>
        /// <returns></returns>
        public static String LocalizateCostString( String strFromicaru)
        {
            // Starts with the untranslated input, so an unknown message falls through unchanged.
            // For example, "Costing: Paused" is returned as is.
            String strTranslated = strFromicaru;
            // Null and empty input both skip the lookup. This also keeps a null key away from the
            // dictionary, whose indexer and ContainsKey throw on null.
            if (!String.IsNullOrEmpty(strFromicaru))
            {
                // The null check guards the table, though the static constructor always assigns it
                // before this method can run. ContainsKey followed by the indexer costs two
                // lookups but never throws for a missing key.
                if (HardCodeCostStrings != null && HardCodeCostStrings.ContainsKey(strFromicaru))
                {
                    // For example, "Costing: Mapped" yields EconomicAnalysisResouce.costMapped,
                    // which is whatever text the resources give for the current UI culture.
                    strTranslated = HardCodeCostStrings[strFromicaru];
                }
                return strTranslated;
            }
            // A null input becomes String.Empty rather than null, so callers can use the result
            // without a null check.
            return String.Empty;
        }
        /// <summary>
        /// Runs once, before the first use of the class. C# runs the static field initializers
        /// above before this body, so every key field already holds its text when it is added here.
        /// </summary>
        static CostStringsFromIcarus()
        {
            // Replaces the null from the field initializer. If any Add below throws, the type
            // initializer fails and every later call to LocalizateCostString throws
            // TypeInitializationException.
            HardCodeCostStrings = new Dictionary<string, string>();
            // Each resource value is read once, here, so the culture in effect at first use fixes
            // the translations for the life of the process.
            HardCodeCostStrings.Add(costActivated, EconomicAnalysisResouce.costActivated);
            HardCodeCostStrings.Add(costActivating, EconomicAnalysisResouce.costActivating);            
            
            HardCodeCostStrings.Add(costEvaluated, EconomicAnalysisResouce.costEvaluated);
            HardCodeCostStrings.Add(costEvaluating, EconomicAnalysisResouce.costEvaluating);
            HardCodeCostStrings.Add(costFailedEvaluating, EconomicAnalysisResouce.costFailedEvaluating);
            HardCodeCostStrings.Add(costFailedLoading, EconomicAnalysisResouce.costFailedLoading);
            HardCodeCostStrings.Add(costFailedMapping, EconomicAnalysisResouce.costFailedMapping);
            HardCodeCostStrings.Add(costFailedSizing, EconomicAnalysisResouce.costFailedSizing);
            HardCodeCostStrings.Add(costFailedUnmapping, EconomicAnalysisResouce.costFailedUnmapping);
            HardCodeCostStrings.Add(costLoaded, EconomicAnalysisResouce.costLoaded);
            HardCodeCostStrings.Add(costLoading, EconomicAnalysisResouce.costLoading);
            HardCodeCostStrings.Add(costMapped, EconomicAnalysisResouce.costMapped);
            HardCodeCostStrings.Add(costMapping, EconomicAnalysisResouce.costMapping);
            HardCodeCostStrings.Add(costSimChanged, EconomicAnalysisResouce.costSimChanged);
            HardCodeCostStrings.Add(costSized, EconomicAnalysisResouce.costSized);
            HardCodeCostStrings.Add(costSizing, EconomicAnalysisResouce.costSizing);
            HardCodeCostStrings.Add(costUnmapped, EconomicAnalysisResouce.costUnmapped);
            HardCodeCostStrings.Add(costUnmapping, EconomicAnalysisResouce.costUnmapping);
            // The failure messages are registered after the status messages. The order doesn't
            // affect lookups, but each key must stay unique.
            HardCodeCostStrings.Add(FailClose, EconomicAnalysisResouce.FailClose);
            HardCodeCostStrings.Add(FailDispEconRep, EconomicAnalysisResouce.FailDispEconRep);
            HardCodeCostStrings.Add(FailEval, EconomicAnalysisResouce.FailEval);
            HardCodeCostStrings.Add(FailFindArchive, EconomicAnalysisResouce.FailFindArchive);
            HardCodeCostStrings.Add(FailFindFile, EconomicAnalysisResouce.FailFindFile);
            HardCodeCostStrings.Add(FailFindProject, EconomicAnalysisResouce.FailFindProject);
            HardCodeCostStrings.Add(FailFindScenario, EconomicAnalysisResouce.FailFindScenario);
            HardCodeCostStrings.Add(FailGetXML, EconomicAnalysisResouce.FailGetXML);
            HardCodeCostStrings.Add(FailLoad, EconomicAnalysisResouce.FailLoad);
            HardCodeCostStrings.Add(FailLoadBlock, EconomicAnalysisResouce.FailLoadBlock);
            HardCodeCostStrings.Add(FailMap, EconomicAnalysisResouce.FailMap);
            HardCodeCostStrings.Add(FailMarshall, EconomicAnalysisResouce.FailMarshall);
            HardCodeCostStrings.Add(FailOpen, EconomicAnalysisResouce.FailOpen);
            HardCodeCostStrings.Add(FailSave, EconomicAnalysisResouce.FailSave);
            HardCodeCostStrings.Add(FailSaveAs, EconomicAnalysisResouce.FailSaveAs);
            HardCodeCostStrings.Add(FailSize, EconomicAnalysisResouce.FailSize);
            HardCodeCostStrings.Add(FailStart, EconomicAnalysisResouce.FailStart);
            // This key is the text that ends with a trailing space, so it translates only an
            // exact, unextended message.
            HardCodeCostStrings.Add(Failstatic, EconomicAnalysisResouce.Failstatic);
            HardCodeCostStrings.Add(FailThread, EconomicAnalysisResouce.FailThread);
            // The key spans several lines, and it translates only when the incoming message has
            // the same newlines.
            HardCodeCostStrings.Add(StartErrorMessage, EconomicAnalysisResouce.StartErrorMessage);
        }
    }
}
