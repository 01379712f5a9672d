/*
 * Exposes a fixed set of named images, each a static read-only property that passes one embedded
 * file name to a private GetImageSource overload. Both overloads turn the name into a pack URI
 * that points into this class's own assembly under its Images folder. Each loads the image once
 * and keeps it in one shared static dictionary, so later reads of any property naming the same
 * file get the same ImageSource instance. The one-argument overload decodes through BitmapImage
 * and caches under the bare file name; the sized overload opens an .ico with System.Drawing.Icon
 * at a requested size, passes it to IconHelper.ToImageSource and caches under the name plus the
 * width. No call order is needed: the first read of a property fills its entry, nothing removes
 * one, and the single property that names no file returns null without touching the cache.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ValvoTec.Images
{
    public static class ImageResources
    {
        /// <summary>
        /// Shared cache for both loaders, created empty when the class initializes. Keys are
        /// compared with the default case-sensitive string comparer. A key is either the file name
        /// exactly as passed, such as "apt.ico", or, for the sized loader, that name with the width
        /// appended, such as "apt.ico16". Entries are only ever added, never replaced or removed,
        /// so each image stays referenced for the life of the process.
        /// </summary>
        private static readonly Dictionary<string, ImageSource> _imageSources = new Dictionary<string, ImageSource>();

        #region Images (classes abstracted from 'ResourceManager')

        #region AlignObject

        public static ImageSource AlignObject
        {
            get { return GetImageSource("align.png"); }
        }

        #endregion

        #region Attach

        /// <summary>
        /// No frame size is requested on this path, so choosing among the frames inside
        /// "FlowsheetReconnect16.ico" is left to BitmapImage and the element that displays it,
        /// unlike the sized overload, which picks a frame itself.
        /// </summary>
        public static ImageSource Attach
        {
            get { return GetImageSource("FlowsheetReconnect16.ico"); }
        }

        #endregion

        #region Arrow

        /// <summary>
        /// Like every one-argument property, the getter has no check of its own; whatever
        /// GetImageSource returns for "DrawArrow16.ico" goes straight to the caller.
        /// </summary>
        public static ImageSource Arrow
        {
            get { return GetImageSource("DrawArrow16.ico"); }
        }

        #endregion

        #region AspenONEOverview

        public static ImageSource AspenONEOverview
        {
            get { return GetImageSource("GetStartedWatchVideoDemosA1V8Overview32.ico"); }
        }

        #endregion

        #region Azeotrope

        /// <summary>
        /// The key and the file name are the same string, "azeo.ico", so renaming the embedded file
        /// means changing only this literal; the property name plays no part in loading or caching.
        /// </summary>
        public static ImageSource Azeotrope
        {
            get { return GetImageSource("azeo.ico"); }
        }

        #endregion

        #region EcononmicsAddProject

        /// <summary>
        /// The region label says something different from the property name. Callers reach the
        /// image only through EAAddProject, because a region's text does not become part of the
        /// compiled member.
        /// </summary>
        public static ImageSource EAAddProject
        {
            get { return GetImageSource("eaaddproject.png"); }
        }

        #endregion

        #region EARemoveProject

        /// <summary>
        /// The add, remove and compare project images are three PNG files with three keys, so
        /// reading one of these properties never loads the other two.
        /// </summary>
        public static ImageSource EARemoveProject
        {
            get { return GetImageSource("earemoveproject.png"); }
        }

        #endregion

        #region EACompareProject

        public static ImageSource EACompareProject
        {
            get { return GetImageSource("eacompareproject.png"); }
        }

        #endregion

        #region Basis

        /// <summary>
        /// Nothing is loaded when the class initializes; "basis.png" is first decoded when this
        /// getter first runs, and the dictionary keeps the result from then on.
        /// </summary>
        public static ImageSource Basis
        {
            get { return GetImageSource("basis.png"); }
        }

        #endregion

        #region Break

        public static ImageSource Break
        {
            get { return GetImageSource("FlowsheetBreak16.ico"); }
        }

        #endregion

        #region ExampleFiles

        /// <summary>
        /// The hyphen in "ExampleFiles-32.ico" is part of both the key and the resource path. The
        /// cache does no normalization, so a literal spelt "ExampleFiles32.ico" would be a
        /// different key and a different path.
        /// </summary>
        public static ImageSource ExampleFiles
        {
            get { return GetImageSource("ExampleFiles-32.ico"); }
        }

        #endregion

        #region Back

        /// <summary>
        /// Back and Forward load "back.ico" and "forward.ico", while the arrow properties below
        /// load PNG files; the .ico and .png names are different keys, so these never share an
        /// object.
        /// </summary>
        public static ImageSource Back
        {
            get { return GetImageSource("back.ico"); }
        }

        #endregion

        #region Forward

        public static ImageSource Forward
        {
            get { return GetImageSource("forward.ico"); }
        }

        #endregion

        #region BackArrowLarg

        /// <summary>
        /// The large and small arrows are two files, "backarrow-32.png" and "backarrow-16.png",
        /// giving two cache entries; the size lives in the file itself, not in a request to the
        /// loader.
        /// </summary>
        public static ImageSource BackArrowLarge
        {
            get { return GetImageSource("backarrow-32.png"); }
        }

        #endregion

        #region BackArrowSmall

        public static ImageSource BackArrowSmall
        {
            get { return GetImageSource("backarrow-16.png"); }
        }

        #endregion

        #region ForwardArrowLarge

        public static ImageSource ForwardArrowLarge
        {
            get { return GetImageSource("forwardarrow-32.png"); }
        }

        #endregion

        #region ForwardArrowSmall

        public static ImageSource ForwardArrowSmall
        {
            get { return GetImageSource("forwardarrow-16.png"); }
        }

        #endregion

        #region Categories

        /// <summary>
        /// Shares its file with CategoriesInProperties. Both pass "Examples32.ico", so whichever is
        /// read first creates the only cache entry and the other returns that same ImageSource
        /// object.
        /// </summary>
        public static ImageSource Categories
        {
            get { return GetImageSource("Examples32.ico"); }
        }

        #endregion

        #region CategoriesInProperties

        public static ImageSource CategoriesInProperties
        {
            get { return GetImageSource("Examples32.ico"); }
        }

        #endregion

        #region Chat

        public static ImageSource Chat
        {
            get { return GetImageSource("GetStartedAskExpertsLiveChat32.ico"); }
        }

        #endregion

        #region Check

        public static ImageSource Check
        {
            get { return GetImageSource("check.png"); }
        }

        #endregion

        #region ClearComment_32

        public static ImageSource ClearComment_32
        {
            get { return GetImageSource("ClearComment-32.ico"); }
        }

        #endregion

        #region ClearControlPanel

        /// <summary>
        /// Same literal as HomeRunPurgeMessages16 further down, so both names resolve to the one
        /// entry keyed "HomeRunPurgeMessages16.ico" and return the same instance.
        /// </summary>
        public static ImageSource ClearControlPanel
        {
            get { return GetImageSource("HomeRunPurgeMessages16.ico"); }
        }

        #endregion

        #region CO2

        public static ImageSource CO2
        {
            get { return GetImageSource("co2.png"); }
        }

        #endregion

        #region ComponentWizard

        public static ImageSource ComponentWizard
        {
            get { return GetImageSource("componentwizard.png"); }
        }

        #endregion

        #region Connection

        public static ImageSource Connection
        {
            get { return GetImageSource("EOConfigConnections16.ico"); }
        }

        #endregion

        #region Connect

        /// <summary>
        /// Connect and Connection pass different files ("EOConfigAssignScripts16.ico" and
        /// "EOConfigConnections16.ico"), so despite the similar names they are separate entries.
        /// </summary>
        public static ImageSource Connect
        {
            get { return GetImageSource("EOConfigAssignScripts16.ico"); }
        }

        #endregion

        #region Constraints

        public static ImageSource Constraints
        {
            get { return GetImageSource("EOAnalysisConstraints16.ico"); }
        }

        #endregion

        #region ControlPanel

        /// <summary>
        /// Passes "HomeRunControlPanel32.ico", the same string as HomeRunControlPanel32, so the two
        /// properties return one shared cached object.
        /// </summary>
        public static ImageSource ControlPanel
        {
            get { return GetImageSource("HomeRunControlPanel32.ico"); }
        }

        #endregion

        #region D86

        public static ImageSource D86
        {
            get { return GetImageSource("d86.png"); }
        }

        #endregion

        #region Dashboard

        /// <summary>
        /// EngDashboard32 also passes "Dashboard32x32.png"; the first of the two to be read creates
        /// the entry and both return it afterwards.
        /// </summary>
        public static ImageSource Dashboard
        {
            get { return GetImageSource("Dashboard32x32.png"); }
        }

        #endregion

        #region DeactivatedForm

        /// <summary>
        /// FormDeactivated passes this same "DeactivatedForm16.ico", so the two names are one cache
        /// entry; pointing either at another file only needs its own literal changed.
        /// </summary>
        public static ImageSource DeactivatedForm
        {
            get { return GetImageSource("DeactivatedForm16.ico"); }
        }

        #endregion

        #region Discuss

        public static ImageSource Discuss
        {
            get { return GetImageSource("GetStartedAskCommunityDiscussA1V832.ico"); }
        }

        #endregion

        #region DOF

        public static ImageSource DOF
        {
            get { return GetImageSource("EOAnalysisDegreesofFreedom16.ico"); }
        }

        #endregion

        #region EOBlockStats

        /// <summary>
        /// The property is spelt in capitals while the file is "EOBlockStats.ico". Only the string
        /// argument matters to the loader and the cache; the property name takes part in neither.
        /// </summary>
        public static ImageSource EOBLOCKSTATS
        {
            get { return GetImageSource("EOBlockStats.ico"); }
        }

        #endregion

        #region EOAnalaysisSummary

        public static ImageSource EOAS
        {
            get { return GetImageSource("EOAnalysisSummary.ico"); }
        }

        #endregion

        #region DoubleArrow

        public static ImageSource DoubleArrow
        {
            get { return GetImageSource("DrawDoubleArrow16.ico"); }
        }

        #endregion

        #region Dynamics

        public static ImageSource Dynamics
        {
            get { return GetImageSource("DynamicsSimulationDynamicMode32.ico"); }
        }

        #endregion

        #region Electrolytes

        /// <summary>
        /// Electrolytes reads "electro.ico" and ElectrolytesWizard reads "electrolyteswizard.png";
        /// the shared prefix in the property names does not make them share a file or an entry.
        /// </summary>
        public static ImageSource Electrolytes
        {
            get { return GetImageSource("electro.ico"); }
        }

        #endregion

        #region ElectrolytesWizard

        public static ImageSource ElectrolytesWizard
        {
            get { return GetImageSource("electrolyteswizard.png"); }
        }

        #endregion

        #region Ellipse

        public static ImageSource Ellipse
        {
            get { return GetImageSource("ellipse.png"); }
        }

        #endregion

        #region EnergyAnalysis

        public static ImageSource EnergyAnalysis
        {
            get { return GetImageSource("energyanalysis.png"); }
        }

        #endregion

        #region Envelope

        /// <summary>
        /// The property name and the file name are unrelated here, so searching by the property
        /// name will not find the file; tracing this image to its resource means reading the
        /// literal.
        /// </summary>
        public static ImageSource Envelope
        {
            get { return GetImageSource("GetStartedAskExpertsSendToSupport32.ico"); }
        }

        #endregion

        #region EOError

        public static ImageSource EOError
        {
            get { return GetImageSource("eorrror.ico"); }
        }

        #endregion

        #region EOFail

        public static ImageSource EOFail
        {
            get { return GetImageSource("eofail.ico"); }
        }

        #endregion

        #region EOSync

        public static ImageSource EOSync
        {
            get { return GetImageSource("eosync.ico"); }
        }

        #endregion

        #region Fields

        public static ImageSource Fields
        {
            get { return GetImageSource("fields.ico"); }
        }

        #endregion

        #region FindComps

        public static ImageSource FindComps
        {
            get { return GetImageSource("findcomps.png"); }
        }

        #endregion

        #region Fitting

        /// <summary>
        /// "fitting.ico" differs from the "HomeAnalysisDataFitting16.ico" read by
        /// HomeAnalysisDataFitting16, so the two fitting images are separate entries.
        /// </summary>
        public static ImageSource Fitting
        {
            get { return GetImageSource("fitting.ico"); }
        }

        #endregion

        #region FlareAnalysis

        public static ImageSource FlareAnalysis
        {
            get { return GetImageSource("flareanalysis.png"); }
        }

        #endregion

        #region FlowDriven

        /// <summary>
        /// FlowDriven and UpdateFlowDriven load two distinct 32-named files; each has its own key
        /// and is decoded on its own first read.
        /// </summary>
        public static ImageSource FlowDriven
        {
            get { return GetImageSource("DynamicSimulationFlowDriven32.ico"); }
        }

        #endregion

        #region FolderDeactivated

        public static ImageSource FolderDeactivated
        {
            get { return GetImageSource("FolderDeactivated16.ico"); }
        }

        #endregion

        #region FolderOpen

        /// <summary>
        /// FolderOpenNoResults passes this same "FolderOpen16.ico", so the plain open folder and
        /// the no-results open folder are one cached object; giving the no-results state its own
        /// file needs only that property's literal changed.
        /// </summary>
        public static ImageSource FolderOpen
        {
            get { return GetImageSource("FolderOpen16.ico"); }
        }

        #endregion

        #region FolderClosed

        /// <summary>
        /// Shared in the same way with FolderClosedNoResults through "FolderClosed16.ico"; either
        /// property's first read creates the entry the other then reuses.
        /// </summary>
        public static ImageSource FolderClosed
        {
            get { return GetImageSource("FolderClosed16.ico"); }
        }

        #endregion

        #region FolderOpenComplete

        /// <summary>
        /// Each folder state has an open and a closed variant with separate files, for example
        /// "OpenFolderRequiredInputComplete16.ico" here and
        /// "ClosedFolderRequiredInputComplete16.ico" in FolderClosedComplete. Each variant
        /// therefore has its own cache entry and is loaded on its own first read.
        /// </summary>
        public static ImageSource FolderOpenComplete
        {
            get { return GetImageSource("OpenFolderRequiredInputComplete16.ico"); }
        }

        #endregion

        #region FolderClosedComplete

        public static ImageSource FolderClosedComplete
        {
            get { return GetImageSource("ClosedFolderRequiredInputComplete16.ico"); }
        }

        #endregion

        #region FolderOpenError

        /// <summary>
        /// The error, changed, OK and warning folders use "Results" file names, while the complete
        /// and incomplete folders use "RequiredInput" names. Every literal is distinct, so no two
        /// of these state images share an entry.
        /// </summary>
        public static ImageSource FolderOpenError
        {
            get { return GetImageSource("OpenResultsFolderError16.ico"); }
        }

        #endregion

        #region FolderClosedError

        public static ImageSource FolderClosedError
        {
            get { return GetImageSource("ClosedResultsFolderError16.ico"); }
        }

        #endregion

        #region FolderOpenIncomplete

        public static ImageSource FolderOpenIncomplete
        {
            get { return GetImageSource("OpenFolderRequiredInputIncomplete16.ico"); }
        }

        #endregion

        #region FolderClosedIncomplete

        public static ImageSource FolderClosedIncomplete
        {
            get { return GetImageSource("ClosedFolderRequiredInputIncomplete16.ico"); }
        }

        #endregion

        #region FolderOpenInputChanged

        public static ImageSource FolderOpenInputChanged
        {
            get { return GetImageSource("OpenResultsFolderChanged16.ico"); }
        }

        #endregion

        #region FolderClosedInputChanged

        public static ImageSource FolderClosedInputChanged
        {
            get { return GetImageSource("ClosedResultsFolderChanged16.ico"); }
        }

        #endregion

        #region FolderOpenNoResults

        /// <summary>
        /// Reuses "FolderOpen16.ico" from FolderOpen, so this state has no image of its own.
        /// </summary>
        public static ImageSource FolderOpenNoResults
        {
            get { return GetImageSource("FolderOpen16.ico"); }
        }

        #endregion

        #region FolderClosedNoResults

        /// <summary>
        /// Reuses "FolderClosed16.ico" from FolderClosed, so the closed no-results state and the
        /// plain closed folder are the same object.
        /// </summary>
        public static ImageSource FolderClosedNoResults
        {
            get { return GetImageSource("FolderClosed16.ico"); }
        }

        #endregion

        #region FolderOpenOK

        public static ImageSource FolderOpenOK
        {
            get { return GetImageSource("OpenResultsFolderOK16.ico"); }
        }

        #endregion

        #region FolderClosedOK

        public static ImageSource FolderClosedOK
        {
            get { return GetImageSource("ClosedResultsFolderOK16.ico"); }
        }

        #endregion

        #region FolderOpenWarning

        public static ImageSource FolderOpenWarning
        {
            get { return GetImageSource("OpenResultsFolderWarning16.ico"); }
        }

        #endregion

        #region FolderClosedWarning

        public static ImageSource FolderClosedWarning
        {
            get { return GetImageSource("ClosedResultsFolderWarning16.ico"); }
        }

        #endregion

        #region FolderSelected

        /// <summary>
        /// A PNG among folder images that are otherwise .ico files. The one-argument loader decodes
        /// both through BitmapImage, so the extension only has to match the embedded file.
        /// </summary>
        public static ImageSource FolderSelected
        {
            get { return GetImageSource("FolderSelected.png"); }
        }

        #endregion

        #region FormNode

        public static ImageSource FormNode
        {
            get { return GetImageSource("FormNode.png"); }
        }

        #endregion

        #region FormDeactivated

        /// <summary>
        /// Second name for "DeactivatedForm16.ico"; it shares DeactivatedForm's cache entry.
        /// </summary>
        public static ImageSource FormDeactivated
        {
            get { return GetImageSource("DeactivatedForm16.ico"); }
        }

        #endregion

        #region FormInputChanged

        public static ImageSource FormInputChanged
        {
            get { return GetImageSource("FormInputChanged16.ico"); }
        }

        #endregion

        #region FormInputComplete

        public static ImageSource FormInputComplete
        {
            get { return GetImageSource("FormInputComplete16.ico"); }
        }

        #endregion

        #region FormInputIncomplete

        /// <summary>
        /// The file is "FormIncomplete16.ico", without the word Input used by its neighbours. The
        /// literal must match the embedded name exactly, since a string that differs in any
        /// character builds a different URI.
        /// </summary>
        public static ImageSource FormInputIncomplete
        {
            get { return GetImageSource("FormIncomplete16.ico"); }
        }

        #endregion

        #region FormInputNeutral

        public static ImageSource FormInputNeutral
        {
            get { return GetImageSource("FormInputNeutral16.ico"); }
        }

        #endregion

        #region FormNoResults

        public static ImageSource FormNoResults
        {
            get { return GetImageSource("FormNoResultsPresent16.ico"); }
        }

        #endregion

        #region FormMixed

        public static ImageSource FormMixed
        {
            get { return GetImageSource("FormMixed16.ico"); }
        }

        #endregion

        #region FormResultsError

        public static ImageSource FormResultsError
        {
            get { return GetImageSource("FormresultsError16.ico"); }
        }

        #endregion

        #region FormResults

        /// <summary>
        /// The property name has no OK suffix, but the file is "FormResultsOK16.ico"; the literal
        /// alone decides what loads.
        /// </summary>
        public static ImageSource FormResults
        {
            get { return GetImageSource("FormResultsOK16.ico"); }
        }

        #endregion

        #region FormResultsWarning

        public static ImageSource FormResultsWarning
        {
            get { return GetImageSource("FormResultsWarning16.ico"); }
        }

        #endregion

        #region Go

        public static ImageSource Go
        {
            get { return GetImageSource("go.ico"); }
        }

        #endregion

        #region aspenONEdrive

        /// <summary>
        /// Gets the aspenONEdrive image.
        /// </summary> 
        public static ImageSource aspenONEDrive
        {
            get { return GetImageSource("a1drive_32.png"); }
        }

        #endregion

        #region Hydrate

        public static ImageSource Hydrate
        {
            get { return GetImageSource("hydrate.png"); }
        }

        #endregion

        #region Input

        public static ImageSource Input
        {
            get { return GetImageSource("HomeSummaryInput16.ico"); }
        }

        #endregion

        #region InputComplete

        /// <summary>
        /// "FormInputCompleteB16.ico" differs from FormInputComplete's "FormInputComplete16.ico" by
        /// the B, so the two complete-input images are separate files and separate entries.
        /// </summary>
        public static ImageSource InputComplete
        {
            get { return GetImageSource("FormInputCompleteB16.ico"); }
        }

        #endregion

        #region InputRequired

        /// <summary>
        /// Likewise "FormInputIncompleteB16.ico" is not the file read by FormInputIncomplete, so
        /// these two are independent.
        /// </summary>
        public static ImageSource InputRequired
        {
            get { return GetImageSource("FormInputIncompleteB16.ico"); }
        }

        #endregion

        #region Empty

        /// <summary>
        /// Still loads a real file, "MT.ico", so it is a non-null image, unlike Ready near the end
        /// of the class, which returns null and loads nothing.
        /// </summary>
        public static ImageSource Empty
        {
            get { return GetImageSource("MT.ico"); }
        }

        #endregion

        #region EOSensitivty

        public static ImageSource EOSensitivty
        {
            get { return GetImageSource("EOAnalysisEOSensitivity16.ico"); }
        }

        #endregion

        #region EquipmentSummary

        public static ImageSource EquipmentSummary
        {
            get { return GetImageSource("EconomicsViewEquipment32.ico"); }
        }

        #endregion

        #region Evaluate

        public static ImageSource Evaluate
        {
            get { return GetImageSource("EconomicsEvaluate32.ico"); }
        }

        #endregion

        #region GlobalScripts

        public static ImageSource GlobalScripts
        {
            get { return GetImageSource("EOConfigGlobalScripts16.ico"); }
        }

        #endregion

        #region Insert

        public static ImageSource Insert
        {
            get { return GetImageSource("DrawInsert16.ico"); }
        }

        #endregion

        #region Interactive

        public static ImageSource Interactive
        {
            get { return GetImageSource("GetStartedFindCommandInteractiveGuide32.ico"); }
        }

        #endregion

        #region Join

        public static ImageSource Join
        {
            get { return GetImageSource("FlowsheetJoin16.ico"); }
        }

        #endregion

        #region Line

        /// <summary>
        /// "Line.ico" and DrawLine16's "DrawLine16.ico" are different files, so the two line images
        /// never coincide in the cache.
        /// </summary>
        public static ImageSource Line
        {
            get { return GetImageSource("Line.ico"); }
        }

        #endregion

        #region LocalScripts

        public static ImageSource LocalScripts
        {
            get { return GetImageSource("EOConfigLocalScripts16.ico"); }
        }

        #endregion

        #region Map

        public static ImageSource Map
        {
            get { return GetImageSource("EconomicsMap32.ico"); }
        }

        #endregion

        #region Measure

        public static ImageSource Measure
        {
            get { return GetImageSource("EOReportMeasurements16.ico"); }
        }

        #endregion

        #region Methods

        public static ImageSource Methods
        {
            get { return GetImageSource("PropertiesHomeNavigateMethods16.ico"); }
        }

        #endregion

        #region MultiCase

        /// <summary>
        /// The 30 in "Multicase-30.png" is just part of the name; this one-argument path asks for
        /// no size, and the PNG is decoded at whatever size the file holds.
        /// </summary>
        public static ImageSource MultiCase
        {
            get { return GetImageSource("Multicase-30.png"); }
        }

        #endregion

        #region Next

        /// <summary>
        /// Next loads "QATNext-16.ico" and Next32 loads "Next-32.ico", two files with two keys
        /// rather than one file read at two sizes.
        /// </summary>
        public static ImageSource Next
        {
            get { return GetImageSource("QATNext-16.ico"); }
        }

        #endregion

        #region Noncondensibles

        public static ImageSource Noncondensibles
        {
            get { return GetImageSource("noncondensibles.png"); }
        }

        #endregion

        #region Optimization

        public static ImageSource Optimization
        {
            get { return GetImageSource("opt.ico"); }
        }

        #endregion

        #region OverlayInactive

        public static ImageSource OverlayInactive
        {
            get { return GetImageSource("OverlayInactive.ico"); }
        }

        #endregion

        #region OnlineDocumentation16

        /// <summary>
        /// The 16 and 32 variants are separate files with separate entries; neither is produced
        /// from the other by the sized loader.
        /// </summary>
        public static ImageSource OnlineDocumentation16
        {
            get { return GetImageSource("OnlineDocumentation16.ico"); }
        }

        #endregion

        #region OnlineDocumentation32

        public static ImageSource OnlineDocumentation32
        {
            get { return GetImageSource("OnlineDocumentation32.ico"); }
        }

        #endregion

        #region Palette

        public static ImageSource Palette
        {
            get { return GetImageSource("FlowsheetModelPalette32.ico"); }
        }

        #endregion

        #region PhaseEnvelope

        /// <summary>
        /// C# names are case-sensitive, so this property and phaseenvelope further down are two
        /// members. They also load different files, "phaseenvelope.ico" here and "Ptenvelop16.ico"
        /// there.
        /// </summary>
        public static ImageSource PhaseEnvelope
        {
            get { return GetImageSource("phaseenvelope.ico"); }
        }

        #endregion

        #region Polygon

        /// <summary>
        /// "polygon.png" is unrelated to DrawPolygon216's "DrawPolygon216.ico"; the two polygon
        /// images are separate entries.
        /// </summary>
        public static ImageSource Polygon
        {
            get { return GetImageSource("polygon.png"); }
        }

        #endregion

        #region Polyline

        public static ImageSource Polyline
        {
            get { return GetImageSource("polyline.png"); }
        }

        #endregion

        #region Polymers

        public static ImageSource Polymers
        {
            get { return GetImageSource("polymers.png"); }
        }

        #endregion

        #region Port

        public static ImageSource Port
        {
            get { return GetImageSource("port.png"); }
        }

        #endregion

        #region PressureChecker

        public static ImageSource PressureChecker
        {
            get { return GetImageSource("DynamicSimulationPressureChecker32.ico"); }
        }

        #endregion

        #region PressureDriven

        public static ImageSource PressureDriven
        {
            get { return GetImageSource("DynamicSimulationPressureDriven32.ico"); }
        }

        #endregion

        #region Reactions

        public static ImageSource Reactions
        {
            get { return GetImageSource("HomeNavigateReactions16.ico"); }
        }

        #endregion

        #region Rectangle

        /// <summary>
        /// The shape images Rectangle, Ellipse, Polygon and Polyline are PNGs, while their
        /// Draw-prefixed counterparts are .ico files, so each shape has two independent cache
        /// entries.
        /// </summary>
        public static ImageSource Rectangle
        {
            get { return GetImageSource("rectangle.png"); }
        }

        #endregion

        #region Reset

        public static ImageSource Reset
        {
            get { return GetImageSource("EconomicsDeleteScenario32.ico"); }
        }

        #endregion

        #region RemoveScenario16

        /// <summary>
        /// The 16 in the name is not passed to the loader. This one-argument call asks for no size,
        /// so which frame of "ScenarioRemove-32.ico" appears is left to BitmapImage and the
        /// displaying element.
        /// </summary>
        public static ImageSource RemoveScenario16
        {
            get { return GetImageSource("ScenarioRemove-32.ico"); }
        }

        #endregion

        #region CompareScenario16

        /// <summary>
        /// As with RemoveScenario16, the 16 in the name is not used; the 32-named file is read
        /// unsized.
        /// </summary>
        public static ImageSource CompareScenario16
        {
            get { return GetImageSource("ScenarioCompare-32.ico"); }
        }


        #endregion

        #region ResultsFolderDeactivated

        /// <summary>
        /// "ResultsFolderDeactivated16.ico" and FolderDeactivated's "FolderDeactivated16.ico" are
        /// different files, so the deactivated plain folder and the deactivated results folder can
        /// differ.
        /// </summary>
        public static ImageSource ResultsFolderDeactivated
        {
            get { return GetImageSource("ResultsFolderDeactivated16.ico"); }
        }

        #endregion

        #region Rotate

        /// <summary>
        /// Rotate, RotateLeft and FlowsheetRotate16 each read their own file ("rotate.png",
        /// "rotateleft.png", "FlowsheetRotate16.ico"), giving three entries.
        /// </summary>
        public static ImageSource Rotate
        {
            get { return GetImageSource("rotate.png"); }
        }

        #endregion

        #region Run

        /// <summary>
        /// Start passes the same "QATRun-16.ico", so Run and Start return one shared instance.
        /// </summary>
        public static ImageSource Run
        {
            get { return GetImageSource("QATRun-16.ico"); }
        }

        #endregion

        #region Rx

        public static ImageSource Rx
        {
            get { return GetImageSource("rx.ico"); }
        }

        #endregion

        #region SemiEllipse

        public static ImageSource SemiEllipse
        {
            get { return GetImageSource("DrawSemiEllipse16.ico"); }
        }

        #endregion

        #region Sensitivity

        /// <summary>
        /// AnalysisSensitivity passes the same "HomeAnalysisSensitivity216.ico", so the two
        /// sensitivity properties share one entry.
        /// </summary>
        public static ImageSource Sensitivity
        {
            get { return GetImageSource("HomeAnalysisSensitivity216.ico"); }
        }

        #endregion

        #region Setup

        public static ImageSource Setup
        {
            get { return GetImageSource("HomeNavigateSetup16.ico"); }
        }

        #endregion

        #region Simulation

        public static ImageSource Simulation
        {
            get { return GetImageSource("HomeViewFlowsheet32.ico"); }
        }

        #endregion

        #region Size

        public static ImageSource Size
        {
            get { return GetImageSource("EcononmicsSize32.ico"); }
        }

        #endregion

        #region Speed

        public static ImageSource Speed
        {
            get { return GetImageSource("GetStartedOnlineTrainingUptoSpeedA1V832.ico"); }
        }

        #endregion Speed

        #region StartPageBackground

        /// <summary>
        /// A background image goes through the same cache as the small icons; once read it stays
        /// referenced by the dictionary like every other entry.
        /// </summary>
        public static ImageSource StartPageBackground
        {
            get { return GetImageSource("StartPageBackground.png"); }
        }

        #endregion

        #region Step

        public static ImageSource Step
        {
            get { return GetImageSource("QATStep-16.ico"); }
        }

        #endregion

        #region Stop

        public static ImageSource Stop
        {
            get { return GetImageSource("QATStop-16.ico"); }
        }

        #endregion

        #region Streams

        public static ImageSource Streams
        {
            get { return GetImageSource("HomeNavigateStreams16.ico"); }
        }

        #endregion

        #region StreamReport

        public static ImageSource StreamReport
        {
            get { return GetImageSource("HomeSummaryStreams16.ico"); }
        }

        #endregion

        #region Ternary

        /// <summary>
        /// The file "distanalysis.ico" bears no relation to the property name; only this literal
        /// ties the Ternary image to its resource.
        /// </summary>
        public static ImageSource Ternary
        {
            get { return GetImageSource("distanalysis.ico"); }
        }

        #endregion

        #region TDE

        public static ImageSource TDE
        {
            get { return GetImageSource("PropertiesHomeDataSourceTDENIST16.ico"); }
        }

        #endregion

        #region Text

        /// <summary>
        /// Text, DrawText16 and GDrawText16 read "Text.png", "DrawText16.ico" and "GDrawText16.ico"
        /// respectively, so they are three separate images.
        /// </summary>
        public static ImageSource Text
        {
            get { return GetImageSource("Text.png"); }
        }

        #endregion

        #region Training

        public static ImageSource Training
        {
            get { return GetImageSource("GetStartedViewHomePagesTraining32.ico"); }
        }

        #endregion

        #region UnitOperations

        public static ImageSource UnitOperations
        {
            get { return GetImageSource("HomeNavigateUnitOperations16.ico"); }
        }

        #endregion

        #region UpdateFlowDriven

        public static ImageSource UpdateFlowDriven
        {
            get { return GetImageSource("DynamicSimulationUpdateFlowDriven32.ico"); }
        }

        #endregion

        #region UpdatePressureDriven

        public static ImageSource UpdatePressureDriven
        {
            get { return GetImageSource("DynamicSimulationUpdatePressureDriven32.ico"); }
        }

        #endregion

        #region UpToSpeed

        public static ImageSource UpToSpeed
        {
            get { return GetImageSource("GetStartedWatchVideoDemosGetUpSpeedA1V832.ico"); }
        }

        #endregion

        #region Utilities

        public static ImageSource Utilities
        {
            get { return GetImageSource("HomeNavigateProcessUtilities16.ico"); }
        }

        #endregion

        #region Variables

        /// <summary>
        /// "EORunControlVariables16.ico" is not the file read by EOVariables ("EOVariables16.ico");
        /// the two variable images are independent.
        /// </summary>
        public static ImageSource Variables
        {
            get { return GetImageSource("EORunControlVariables16.ico"); }
        }

        #endregion

        #region Video

        public static ImageSource Video
        {
            get { return GetImageSource("GetStartedViewHomePagesVideoDemos32.ico"); }
        }

        #endregion

        #region RunStop

        /// <summary>
        /// "runstop.ico" is separate from Run's and Stop's QAT files, so the combined image is its
        /// own entry.
        /// </summary>
        public static ImageSource RunStop
        {
            get { return GetImageSource("runstop.ico"); }
        }

        #endregion

        #region TimeStampTime

        public static ImageSource TimeStampTime
        {
            get { return GetImageSource("time.png"); }
        }

        #endregion

        #region TimeStampDate

        public static ImageSource TimeStampDate
        {
            get { return GetImageSource("date.png"); }
        }

        #endregion

        #region TimeStampUsername

        public static ImageSource TimeStampUsername
        {
            get { return GetImageSource("user.png"); }
        }

        #endregion

        #region TimeStampRunid

        /// <summary>
        /// Keyed "Run.png"; it is unrelated to the Run property, which loads "QATRun-16.ico",
        /// because the cache matches whole names only.
        /// </summary>
        public static ImageSource TimeStampRunid
        {
            get { return GetImageSource("Run.png"); }
        }

        #endregion

        #region TimeStampVersion

        public static ImageSource TimeStampVersion
        {
            get { return GetImageSource("version.png"); }
        }

        #endregion

        #region StreamSummaryFine

        public static ImageSource StreamSummaryFine
        {
            get { return GetImageSource("Stream_Summary_Fine.png"); }
        }

        #endregion

        #region SelectDialog

        public static ImageSource SelectDialog
        {
            get { return GetImageSource("select.ico"); }
        }

        #endregion

        #region MergePlot

        /// <summary>
        /// The space in "merge plots.ico" stays in the key and is appended unchanged to the string
        /// handed to Uri, so the embedded file must carry that same space.
        /// </summary>
        public static ImageSource MergePlot
        {
            get { return GetImageSource("merge plots.ico"); }
        }

        #endregion MergePlot

        #region RotateLeft

        public static ImageSource RotateLeft
        {
            get { return GetImageSource("rotateleft.png"); }
        }

        #endregion RotateLeft

        #region FliplRight

        /// <summary>
        /// "fliplr.png" and "flipud.png" are separate from FlowsheetFlipHorizontal16 and
        /// FlowsheetFlipVertical16, which read .ico files.
        /// </summary>
        public static ImageSource FliplRight
        {
            get { return GetImageSource("fliplr.png"); }
        }

        #endregion FliplRight

        #region FlipUDown

        public static ImageSource FlipUDown
        {
            get { return GetImageSource("flipud.png"); }
        }

        #endregion FlipUDown

        #region Costing16
        /// <summary>
        /// Gets the Costing_16 image.
        /// </summary> 
        public static ImageSource Costing16
        {
            get { return GetImageSource("EconomicsMaterialCosts16.ico"); }
        }
        #endregion

        #region ActiveOptions

        public static ImageSource ActiveOptions
        {
            get { return GetImageSource("EconomicsActivateCosts32.ico"); }
        }

        #endregion ActiveOptions

        #region CostOptions

        public static ImageSource CostOptions
        {
            get { return GetImageSource("EconomicsCostOptions32.ico"); }
        }

        #endregion CostOptions

        #region InvestmentReport

        /// <summary>
        /// Callers reach this image only through the name Crystal_Clear; the region label and the
        /// file "EconomicsInvestmentAnalysis32.ico" are not part of the member name.
        /// </summary>
        public static ImageSource Crystal_Clear
        {
            get { return GetImageSource("EconomicsInvestmentAnalysis32.ico"); }
        }

        #endregion InvestmentReport

        #region Flowsheet

        /// <summary>
        /// Written with a block body, but it behaves exactly like the one-line getters: one call
        /// whose result is cached inside GetImageSource, not in the property.
        /// </summary>
        public static ImageSource Flowsheet
        {
            get
            {
                return GetImageSource("HomeNavigateFlowsheet16.ico");
            }
        }

        #endregion Flowsheet

        #region SummaryModel

        public static ImageSource SummaryModel
        {
            get
            {
                return GetImageSource("HomeSummaryModel16.ico");
            }
        }

        #endregion SummaryModel

        #region SummaryUtilities


        public static ImageSource SummaryUtilities
        {
            get
            {
                return GetImageSource("HomeSummaryUtilities16.ico");
            }
        }

        #endregion SummaryUtilities

        #region SummaryHistory

        public static ImageSource SummaryHistory
        {
            get
            {
                return GetImageSource("HomeSummaryHistory16.ico");
            }
        }

        #endregion SummaryHistory

        #region SummaryReport

        public static ImageSource SummaryReport
        {
            get
            {
                return GetImageSource("HomeSummaryReport16.ico");
            }
        }

        #endregion SummaryReport

        #region AnalysisStream

        public static ImageSource AnalysisStream
        {
            get
            {
                return GetImageSource("HomeAnalysisStream16.ico");
            }
        }

        #endregion AnalysisStream

        #region AnayalisSensitivity

        public static ImageSource AnalysisSensitivity
        {
            get
            {
                return GetImageSource("HomeAnalysisSensitivity216.ico");
            }
        }

        #endregion AnalysisSensitivity

        #region AnalysisPressureRelief

        public static ImageSource AnalysisPressureRelief
        {
            get
            {
                return GetImageSource("HomeAnalysisPressureRelief16.ico");
            }
        }

        #endregion AnalysisPressureRelief

        #region AnalysisPressureReliefPNG

        /// <summary>
        /// Same base name as AnalysisPressureRelief with a .png extension, so the keys
        /// "HomeAnalysisPressureRelief16.ico" and "HomeAnalysisPressureRelief16.png" differ and two
        /// files are loaded.
        /// </summary>
        public static ImageSource AnalysisPressureReliefPNG
        {
            get
            {
                return GetImageSource("HomeAnalysisPressureRelief16.png");
            }
        }

        #endregion AnalysisPressureReliefPNG

        #region EquipmentAnalysis24

        /// <summary>
        /// A 24-named file read unsized; like every one-argument call, the pixel count in the name
        /// is not passed to the loader.
        /// </summary>
        public static ImageSource EquipmentAnalysis24
        {
            get
            {
                return GetImageSource("EquipmentAnalysis-24.ico");
            }
        }

        #endregion EquipmentAnalysis24

        #region RerouteStreams

        public static ImageSource RerouteStreams
        {
            get
            {
                return GetImageSource("FlowsheetRerouteStream16.ico");
            }
        }

        #endregion RerouteStreams

        #region viewParent

        public static ImageSource ViewParent
        {
            get { return GetImageSource("HierarchyViewParent216.ico"); }
        }

        #endregion viewParent

        #region viewChild

        public static ImageSource ViewChild
        {
            get { return GetImageSource("HierarchyViewChild216.ico"); }
        }

        #endregion viewChild

        #region HierarchyImport

        public static ImageSource HierarchyImport
        {
            get { return GetImageSource("FlowsheetHierarchyImport16.ico"); }
        }

        #endregion HierarchyImport

        #region HierarchyExport

        public static ImageSource HierarchyExport
        {
            get { return GetImageSource("FlowsheetHierarchyExport16.ico"); }
        }

        #endregion HierarchyExport

        #region MoveSelection

        public static ImageSource MoveSelection
        {
            get { return GetImageSource("HierarchyMoveSelection16.ico"); }
        }

        #endregion MoveSelection

        #region DisplayOptions

        public static ImageSource DisplayOptions
        {
            get { return GetImageSource("FlowsheetDisplayOptions32.ico"); }
        }

        #endregion DisplayOptions

        #region ZoomView

        /// <summary>
        /// "ViewZoom16.ico" is separate from the ZoomIn16, ZoomOut16 and ZoomFitToWindow16 files,
        /// so each zoom image has its own entry.
        /// </summary>
        public static ImageSource ZoomView
        {
            get
            {
                return GetImageSource("ViewZoom16.ico");
            }
        }

        #endregion ZoomView

        #region AddSavedView

        public static ImageSource AddSavedView
        {
            get { return GetImageSource("ViewAddSavedViews16.ico"); }
        }

        #endregion AddSavedView

        #region RecallSavedView

        public static ImageSource RecallSavedView
        {
            get { return GetImageSource("ViewRecallSavedView16.ico"); }
        }

        #endregion RecallSavedView

        #region DeleteSavedView

        public static ImageSource DeleteSavedView
        {
            get { return GetImageSource("ViewDeleteSavedView16.ico"); }
        }

        #endregion DeleteSavedView

        #region EconomicsUtilities

        public static ImageSource EconomicsUtilities
        {
            get { return GetImageSource("EconomicsProcessUtilities16.ico"); }
        }

        #endregion EconomicsUtilities

        #region EnergyAnalyzerInstanceDetails

        public static ImageSource EnergyAnalyzerInstanceDetails
        {
            get { return GetImageSource("EnergyAnalyzerDetails.ico"); }
        }

        #endregion EnergyAnalyzerInstanceDetails

        #region ACM Images

        /// <summary>
        /// The literal contains a space, "EconomicsModel Summary32.ico"; it is kept verbatim in the
        /// key and the URI string, so the resource name must contain it too.
        /// </summary>
        public static ImageSource ModelSummary
        {
            get { return GetImageSource("EconomicsModel Summary32.ico"); }
        }

        /// <summary>
        /// Gets the EOInput image.
        /// </summary> 
        public static ImageSource EOInput
        {
            get { return GetImageSource("EOConfigEOInput16.ico"); }
        }

        /// <summary>
        /// Gets the Objective Function image.
        /// </summary> 
        public static ImageSource Objective
        {
            get { return GetImageSource("EOConfigObjFunction16.ico"); }
        }

        /// <summary>
        /// Gets the Spec Groups image.
        /// </summary> 
        public static ImageSource SpecGroups
        {
            get { return GetImageSource("EOConfigSpecGroup16.ico"); }
        }

        /// <summary>
        /// Gets the Model Ports image.
        /// </summary> 
        public static ImageSource Ports
        {
            get { return GetImageSource("EOConfigPorts16.ico"); }
        }

        /// <summary>
        /// Gets the Start image.
        /// </summary> 
        public static ImageSource Start
        {
            // Same file as Run, so both names return one cached object keyed "QATRun-16.ico".
            get { return GetImageSource("QATRun-16.ico"); }
        }

        /// <summary>
        /// Gets the Pause image.
        /// </summary> 
        public static ImageSource Pause
        {
            // Pause reads "QATPause-16.ico" and Pause32 reads "Pause-32.ico"; the two sizes are
            // separate files.
            get { return GetImageSource("QATPause-16.ico"); }
        }

        /// <summary>
        /// Gets the Reinit image.
        /// </summary>
        public static ImageSource Reinit
        {
            get { return GetImageSource("QATReinit-16.ico"); }
        }

        /// <summary>
        /// Gets the Rewind image.
        /// </summary>
        public static ImageSource Rewind
        {
            get { return GetImageSource("QATRewind-16.ico"); }
        }

        /// <summary>
        /// Gets the Solver Settings image.
        /// </summary> 
        public static ImageSource SolverSettings
        {
            get { return GetImageSource("EORunControlsSolverSettings16.ico"); }
        }

        /// <summary>
        /// Gets the Solver Sync Errors image.
        /// </summary> 
        public static ImageSource EOSyncErrors
        {
            get { return GetImageSource("EOReportsEOSyncErrors16.ico"); }
        }

        /// <summary>
        /// Gets the Solver Report from Solver Summmary Page.
        /// </summary> 
        public static ImageSource SolverReport
        {
            get { return GetImageSource("EOSolverReports32.ico"); }
        }

        /// <summary>
        /// Gets the ActiveBounds image.
        /// </summary> 
        public static ImageSource ActiveBounds
        {
            get { return GetImageSource("EOReportsActiveBounds16.ico"); }
        }

        /// <summary>
        /// Gets the History File image.
        /// </summary> 
        public static ImageSource HistoryFile
        {
            get { return GetImageSource("EOReportHistoryFile16.ico"); }
        }

        /// <summary>
        /// Gets the ManageLibraries Icon
        /// </summary>
        public static ImageSource ManageLibaries
        {
            get { return GetImageSource("DeveloperModelLibraryManageLibraries16.ico"); }
        }

        /// <summary>
        /// Gets the PalletCategories Icon
        /// </summary>
        public static ImageSource PalletCategories
        {
            get { return GetImageSource("DeveloperModelLibraryPalletCategory16.ico"); }
        }

        /// <summary>
        /// Gets the ACMLibraries Icon
        /// </summary>
        public static ImageSource ACMLibraries
        {
            get { return GetImageSource("ACMLibrary.ico"); }
        }

        /// <summary>
        /// Gets the AddLibrary Icon
        /// </summary>
        public static ImageSource AddLibrary
        {
            get { return GetImageSource("DeveloperModelLibraryAddLibrary16.ico"); }
        }

        /// <summary>
        /// Gets the AddSelected Icon
        /// </summary>
        public static ImageSource AddSelected
        {
            get { return GetImageSource("DeveloperModelLibraryAddSelected16.ico"); }
        }

        /// <summary>
        /// Gets the VariableExplorer image
        /// </summary>
        public static ImageSource VariableExplorer
        {
            get { return GetImageSource("DeveloperSettingsVariableExplorer16.ico"); }
        }

        /// <summary>
        /// Gets the AddCase image.
        /// </summary>
        public static ImageSource AddCase
        {
            get { return GetImageSource("DeveloperModelLibraryAddCase16.ico"); }
        }

        /// <summary>
        /// Gets the Settings Options image.
        /// </summary>
        public static ImageSource SettingsOptions
        {
            get { return GetImageSource("DeveloperSettingsOptions16.ico"); }
        }

        /// <summary>
        /// Gets the file new image.
        /// </summary> 
        public static ImageSource New
        {
            // New and SaveAs read 32-named files while Save reads "FileSave16.ico"; each reads its
            // own file and none uses the sized loader.
            get { return GetImageSource("FileNew32.ico"); }
        }

        /// <summary>
        /// Gets the file save image.
        /// </summary> 
        public static ImageSource Save
        {
            get { return GetImageSource("FileSave16.ico"); }
        }

        /// <summary>
        /// Gets the save as image.
        /// </summary> 
        public static ImageSource SaveAs
        {
            get { return GetImageSource("FileSaveAs32.ico"); }
        }

        /// <summary>
        /// Gets the import file image.
        /// </summary> 
        public static ImageSource ImportFile
        {
            // "EOVariablesImport16.ico" differs from FileImportFile's "FileImportFile32.ico", so
            // the two import images are independent entries.
            get { return GetImageSource("EOVariablesImport16.ico"); }
        }

        /// <summary>
        /// Gets the EO Output image.
        /// </summary> 
        public static ImageSource EOVariables
        {
            get { return GetImageSource("EOVariables16.ico"); }
        }

        /// <summary>
        /// Gets the export file image.
        /// </summary> 
        public static ImageSource ExportFile
        {
            get { return GetImageSource("EOVariablesExport16.ico"); }
        }

        /// <summary>
        /// Gets the print preview image 32x32 pixels.
        /// </summary> 
        public static ImageSource PrintPreview32
        {
            get { return GetImageSource("FilePrintPreview32.ico"); }
        }

        /// <summary>
        /// Gets the print image.
        /// </summary> 
        public static ImageSource Print32
        {
            get { return GetImageSource("FilePrint32.ico"); }
        }

        /// <summary>
        /// Gets the print image.
        /// </summary> 
        public static ImageSource Print16
        {
            // Print16 and Print32 read two different files, "FilePrint16.ico" and
            // "FilePrint32.ico", rather than two sizes of one file.
            get { return GetImageSource("FilePrint16.ico"); }
        }

        /// <summary>
        /// Gets the Page Setup image.
        /// </summary>
        public static ImageSource PageSetup16
        {
            get { return GetImageSource("PrintPreviewPrintOptions16.ico"); }
        }

        #endregion

        #region LanroVex

        /// <summary>
        /// Gets the aspen leaf office button image.
        /// </summary> 
        public static ImageSource AspenLeafOfficeButton_32
        {
            get { return GetImageSource("LanroVex.ico"); }
        }

        public static ImageSource AspenLeafOfficeButton_32InProperties
        {
            get { return GetImageSource("APropertiesHomePage32.ico"); }
        }


        #endregion LanroVex

        #region RunOn

        /// <summary>
        /// Gets the RunOn image.
        /// </summary>
        public static ImageSource RunOn
        {
            // RunOn and RunOff read separate ON and OFF files, so switching between them swaps
            // between two cached instances without reloading either.
            get { return GetImageSource("HomeAutoRunON16.ico"); }
        }

        #endregion RunOn

        #region RunOff

        /// <summary>
        /// Gets the RunOff image.
        /// </summary>
        public static ImageSource RunOff
        {
            get { return GetImageSource("HomeAutoRunOFF16.ico"); }
        }

        #endregion RunOff

        #region ShowStatus

        /// <summary>
        /// Gets the ShowStatus image.
        /// </summary>
        public static ImageSource ShowStatus
        {
            get
            {
                return GetImageSource("FlowsheetUnitOperationsShowStatus16.ico");
            }
        }

        #endregion ShowStatus

        #region LockFlowsheet

        /// <summary>
        /// Gets the LockFlowsheet image.
        /// </summary>
        public static ImageSource LockFlowsheet
        {
            get { return GetImageSource("FlowsheetLockFlowsheet16.ico"); }
        }

        #endregion LockFlowsheet

        #region Cut16

        /// <summary>
        /// Gets the Cut16 image.
        /// </summary>
        public static ImageSource Cut16
        {
            get { return GetImageSource("Cut16.ico"); }
        }

        #endregion Cut16

        #region Copy16

        /// <summary>
        /// Gets the Copy16 image.
        /// </summary>
        public static ImageSource Copy16
        {
            get { return GetImageSource("Copy16.ico"); }
        }

        #endregion Copy16

        #region Paste16

        /// <summary>
        /// Gets the Paste16 image.
        /// </summary>
        public static ImageSource HomePaste16
        {
            // The region and summary say Paste16, but the member is HomePaste16; code reaches the
            // image only by HomePaste16.
            get { return GetImageSource("HomePaste16.ico"); }
        }

        #endregion Paste16

        #region HomeRun16

        /// <summary>
        /// Gets the Home Run16 image.
        /// </summary>
        public static ImageSource HomeRun16
        {
            // HomeRun16, GHomeRun16 and Run read three different files, so these run images never
            // share a cache entry.
            get { return GetImageSource("HomeRun16.ico"); }
        }

        #endregion HomeRun16

        #region HomeRunStep16

        /// <summary>
        /// Gets the HomeRunStep16 image.
        /// </summary>
        public static ImageSource HomeRunStep16
        {
            get { return GetImageSource("HomeRunStep16.ico"); }
        }

        #endregion HomeRunStep16

        #region HomeRunStop16

        /// <summary>
        /// Gets the HomeRunStop16 image.
        /// </summary>
        public static ImageSource HomeRunStop16
        {
            get { return GetImageSource("HomeRunStop16.ico"); }
        }

        #endregion HomeRunStop16

        #region HomeRunRewind16

        /// <summary>
        /// Gets the HomeRunRewind16 image.
        /// </summary>
        public static ImageSource HomeRunRewind16
        {
            get { return GetImageSource("HomeRunRewind16.ico"); }
        }

        #endregion HomeRunRewind16

        #region HomeRunCheckResults16

        /// <summary>
        /// Gets the HomeRunCheckResults16 image.
        /// </summary>
        public static ImageSource HomeRunCheckResults16
        {
            get { return GetImageSource("HomeRunCheckResults16.ico"); }
        }

        #endregion HomeRunCheckResults16

        #region HomeRunTroubleshoot16

        /// <summary>
        /// Gets the HomeRunTroubleshoot16 image.
        /// </summary>
        public static ImageSource HomeRunTroubleshoot16
        {
            get { return GetImageSource("HomeRunTroubleshoot16.ico"); }
        }

        #endregion HomeRunTroubleshoot16

        #region HomeRunPurgeMessages16

        /// <summary>
        /// Gets the HomeRunPurgeMessages16 image.
        /// </summary>
        public static ImageSource HomeRunPurgeMessages16
        {
            // Shares its literal with ClearControlPanel, so both return the same instance.
            get { return GetImageSource("HomeRunPurgeMessages16.ico"); }
        }

        #endregion HomeRunPurgeMessages16

        #region HomeRunControlPanel32

        /// <summary>
        /// Gets the HomeRunControlPanel32 image.
        /// </summary>
        public static ImageSource HomeRunControlPanel32
        {
            // Shares "HomeRunControlPanel32.ico" with ControlPanel.
            get { return GetImageSource("HomeRunControlPanel32.ico"); }
        }

        #endregion HomeRunControlPanel32

        #region HomeAnalysisDataFitting16

        /// <summary>
        /// Gets the HomeAnalysisDataFitting16 image.
        /// </summary>
        public static ImageSource HomeAnalysisDataFitting16
        {
            get { return GetImageSource("HomeAnalysisDataFitting16.ico"); }
        }

        #endregion HomeAnalysisDataFitting16

        #region HomeAnalysisEnergyAnalyzer16

        /// <summary>
        /// Gets the HomeAnalysisEnergyAnalyzer16 image.
        /// </summary>
        public static ImageSource HomeAnalysisEnergyAnalyzer16
        {
            // The file is "EnergyAnalysis16.ico", distinct from EnergyAnalysis's
            // "energyanalysis.png", so the analyzer image and the analysis image load separately.
            get { return GetImageSource("EnergyAnalysis16.ico"); }
        }

        #endregion HomeAnalysisEnergyAnalyzer16

        #region HomeAnalysisHeatExchanger16

        /// <summary>
        /// Gets the HomeAnalysisHeatExchanger16 image.
        /// </summary>
        public static ImageSource HomeAnalysisHeatExchanger16
        {
            get { return GetImageSource("HomeAnalysisHeatExchanger16.ico"); }
        }

        #endregion HomeAnalysisHeatExchanger16

        #region HomeAnalysisFlareSystem16

        /// <summary>
        /// Gets the HomeAnalysisFlareHomeAnalysisFlareSystem16 image.
        /// </summary>
        public static ImageSource HomeAnalysisFlareSystem16
        {
            get { return GetImageSource("HomeAnalysisFlareSystem16.ico"); }
        }

        #endregion HomeAnalysisFlareSystem16

        #region DistillationSynthesis16

        /// <summary>
        /// Gets the DistillationSynthesis16 image.
        /// </summary>
        public static ImageSource DistillationSynthesis16
        {
            get { return GetImageSource("DistillationSynthesis16.ico"); }
        }

        #endregion DistillationSynthesis16

        #region HomeAnalysisAzeotropeSearch16

        /// <summary>
        /// Gets the HomeAnalysisAzeotropeSearch16 image.
        /// </summary>
        public static ImageSource HomeAnalysisAzeotropeSearch16
        {
            get { return GetImageSource("HomeAnalysisAzeotropeSearch16.ico"); }
        }

        #endregion HomeAnalysisAzeotropeSearch16

        #region FlowsheetRotate16

        /// <summary>
        /// Gets the FlowsheetRotate16 image.
        /// </summary>
        public static ImageSource FlowsheetRotate16
        {
            get { return GetImageSource("FlowsheetRotate16.ico"); }
        }

        #endregion FlowsheetRotate16

        #region FlowsheetFlipHorizontal16

        /// <summary>
        /// Gets the FlowsheetFlipHorizontal16 image.
        /// </summary>
        public static ImageSource FlowsheetFlipHorizontal16
        {
            get { return GetImageSource("FlowsheetFlipHorizontal16.ico"); }
        }

        #endregion FlowsheetFlipHorizontal16

        #region FlowsheetFlipVertical16

        /// <summary>
        /// Gets the FlowsheetFlipVertical16 image.
        /// </summary>
        public static ImageSource FlowsheetFlipVertical16
        {
            get { return GetImageSource("FlowsheetFlipVertical16.ico"); }
        }

        #endregion FlowsheetFlipVertical16

        #region FlowsheetInsert16

        /// <summary>
        /// Gets the FlowsheetInsert16 image.
        /// </summary>
        public static ImageSource FlowsheetInsert16
        {
            get { return GetImageSource("FlowsheetInsert16.ico"); }
        }

        #endregion FlowsheetInsert16

        #region FlowsheetAlign16

        public static ImageSource FlowsheetAlign16
        {
            get { return GetImageSource("FlowsheetAlign16.ico"); }
        }

        #endregion FlowsheetAlign16 

        #region Draw

        /// <summary>
        /// Gets the DrawText16 image.
        /// </summary>
        public static ImageSource DrawText16
        {
            // DrawText16 and the G-prefixed GDrawText16 load different files, so a change to one
            // embedded file does not affect the other.
            get { return GetImageSource("DrawText16.ico"); }
        }

        #endregion DrawText16

        #region YAxisMap16

        /// <summary>
        /// Gets the YaxisMap16 image.
        /// </summary>
        public static ImageSource YAxisMap16
        {
            get { return GetImageSource("YAxisMap16.ico"); }
        }

        #endregion YAxisMap16

        #region Display16

        /// <summary>
        /// Gets the Display16 image.
        /// </summary>
        public static ImageSource Display16
        {
            get { return GetImageSource("Display16.ico"); }
        }

        #endregion Display16

        #region EditLegend16

        /// <summary>
        /// Gets the EditLegend16 image.
        /// </summary>
        public static ImageSource EditLegend16
        {
            get { return GetImageSource("EditLegend16.ico"); }
        }

        #endregion EditLegend16

        #region ResetAxis16

        /// <summary>
        /// Gets the ResetAxis16 image.
        /// </summary>
        public static ImageSource ResetAxis16
        {
            get { return GetImageSource("ResetAxis16.ico"); }
        }

        #endregion ResetAxis16

        #region AxisLabels16

        /// <summary>
        /// Gets the AxisLabels16 image.
        /// </summary>
        public static ImageSource AxisLabels16
        {
            get { return GetImageSource("AxisLabels16.ico"); }
        }

        #endregion AxisLabels16

        #region VariableLines16

        /// <summary>
        /// Gets the VariableLines16 image.
        /// </summary>
        public static ImageSource VariableLines16
        {
            get { return GetImageSource("VariableLines16.ico"); }
        }

        #endregion VariableLines16

        #region DrawLine16

        /// <summary>
        /// Gets the DrawLine16 image.
        /// </summary>
        public static ImageSource DrawLine16
        {
            get { return GetImageSource("DrawLine16.ico"); }
        }

        #endregion DrawLine16

        #region DrawRectangle16

        /// <summary>
        /// Gets the DrawRectangle16 image.
        /// </summary>
        public static ImageSource DrawRectangle16
        {
            get { return GetImageSource("DrawRectangle16.ico"); }
        }

        #endregion DrawRectangle16

        #region DrawPolygon216

        /// <summary>
        /// Gets the DrawPolygon216 image.
        /// </summary>
        public static ImageSource DrawPolygon216
        {
            get { return GetImageSource("DrawPolygon216.ico"); }
        }

        #endregion DrawPolygon216

        #region DrawPolyline16

        /// <summary>
        /// Gets the DrawPolyline16 image.
        /// </summary>
        public static ImageSource DrawPolyline16
        {
            get { return GetImageSource("DrawPolyline16.ico"); }
        }

        #endregion DrawPolyline16

        #region DrawEllipse16

        /// <summary>
        /// Gets the DrawEllipse16 image.
        /// </summary>
        public static ImageSource DrawEllipse16
        {
            get { return GetImageSource("DrawEllipse16.ico"); }
        }

        #endregion DrawEllipse16

        #region DrawFillColor16

        /// <summary>
        /// Gets the DrawFillColor16 image.
        /// </summary>
        public static ImageSource DrawFillColor16
        {
            get { return GetImageSource("DrawFillColor16.ico"); }
        }

        #endregion DrawFillColor16

        #region DrawFillColor16_0

        /// <summary>
        /// Gets the DrawFillColor16_0 image.
        /// </summary>
        public static ImageSource DrawFillColor16_0
        {
            // The _0 variant is its own file, "DrawFillColor16_0.ico", separate from
            // DrawFillColor16's file.
            get { return GetImageSource("DrawFillColor16_0.ico"); }
        }

        #endregion DrawFillColor16_0

        #region DrawInsertObject16

        /// <summary>
        /// Gets the DrawInsertObject16 image.
        /// </summary>
        public static ImageSource DrawInsertObject16
        {
            get { return GetImageSource("DrawInsertObject16.ico"); }
        }

        #endregion DrawInsertObject16

        #region LineWeight16

        /// <summary>
        /// Gets the LineWeight16 image.
        /// </summary>
        public static ImageSource LineWeight16
        {
            get { return GetImageSource("LineWeight16.ico"); }
        }

        #endregion LineWeight16

        #region LineStyle16

        /// <summary>
        /// Gets the LineStyle16 image.
        /// </summary>
        public static ImageSource LineStyle16
        {
            get { return GetImageSource("LineStyle16.ico"); }
        }

        #endregion LineStyle16

        #region LineStyleWeight16

        /// <summary>
        /// Gets the LineStyleWeight16 image.
        /// </summary>
        public static ImageSource LineStyleWeight16
        {
            get { return GetImageSource("LineStyleWeight16.ico"); }
        }

        #endregion LineStyleWeight16

        #region FillColor16

        /// <summary>
        /// Gets the FillColor16 image.
        /// </summary>
        public static ImageSource FillColor16
        {
            // "FillColor16.ico" and "DrawFillColor16.ico" are different files, giving two
            // fill-colour images.
            get { return GetImageSource("FillColor16.ico"); }
        }

        #endregion FillColor16

        #region LineColor16

        /// <summary>
        /// Gets the LineColor16 image.
        /// </summary>
        public static ImageSource LineColor16
        {
            get { return GetImageSource("LineColor16.ico"); }
        }

        #endregion LineColor16

        #region DrawInsertTimestamp16

        /// <summary>
        /// Gets the DrawInsertTimestamp16 image.
        /// </summary>
        public static ImageSource DrawInsertTimestamp16
        {
            get { return GetImageSource("DrawInsertTimestamp16.ico"); }
        }

        #endregion DrawInsertTimestamp16

        #region IncreaseZoom16

        /// <summary>
        /// The region says increase zoom, while the member and the file say ZoomIn16; callers use
        /// ZoomIn16.
        /// </summary>
        public static ImageSource ZoomIn16
        {
            get { return GetImageSource("ZoomIn16.ico"); }
        }

        #endregion IncreaseZoom16

        #region DecreaseZoom16

        public static ImageSource ZoomOut16
        {
            get { return GetImageSource("ZoomOut16.ico"); }
        }

        #endregion DecreaseZoom16

        #region ZoomFitToWindow16

        public static ImageSource ZoomFitToWindow16
        {
            get { return GetImageSource("ZoomFitToWindow16.ico"); }
        }

        #endregion ZoomFitToWindow16

        #region ViewDisplayAidsGrid16

        public static ImageSource ViewDisplayAidsGrid16
        {
            get { return GetImageSource("ViewDisplayAidsGrid16.ico"); }
        }

        #endregion ViewDisplayAidsGrid16

        #region ViewDisplayAidsSnapToGrid16

        public static ImageSource ViewDisplayAidsSnapToGrid16
        {
            get { return GetImageSource("ViewDisplayAidsSnapToGrid16.ico"); }
        }

        #endregion ViewDisplayAidsSnapToGrid16

        #region ViewDisplayAidsRuler16

        public static ImageSource ViewDisplayAidsRuler16
        {
            get { return GetImageSource("ViewDisplayAidsRuler16.ico"); }
        }

        #endregion ZoomViewDisplayAidsRuler16

        #region EORunGlobalScripts16

        /// <summary>
        /// Gets the EORunGlobalScripts image.
        /// </summary>
        public static ImageSource EORunGlobalScripts16
        {
            // "EORunGlobalScripts16.ico" is separate from GlobalScripts's
            // "EOConfigGlobalScripts16.ico".
            get { return GetImageSource("EORunGlobalScripts16.ico"); }
        }

        #endregion EORunGlobalScripts16

        #region ZoomPageWidth

        /// <summary>
        /// Gets the ZoomPageWidth image.
        /// </summary>
        public static ImageSource ZoomPageWidth16
        {
            get { return GetImageSource("ZoomPageWidth16.ico"); }
        }

        #endregion ZoomPageWidth

        #region Pan16

        /// <summary>
        /// Gets the Pan image.
        /// </summary> 
        public static ImageSource Pan16
        {
            get { return GetImageSource("Pan16.ico"); }
        }

        #endregion Pan16

        #region OpenTemplate32

        /// <summary>
        /// Gets the OpenTemplate image.
        /// </summary>   
        public static ImageSource OpenTemplate32
        {
            // Uses the sized overload, cached under "FileOpenTemplate32.ico32".
            // LanroVexTemplateFileIcon reads the same file through the plain overload under key
            // "FileOpenTemplate32.ico", so the two properties hold separate objects.
            get { return GetImageSource("FileOpenTemplate32.ico", width: 32, height: 32); }
        }

        #endregion OpenTemplate32

        #region ViewPageBreaksPreview

        /// <summary>
        /// Gets the ViewPageBreaksPreview image.
        /// </summary> 
        public static ImageSource ViewPageBreaksPreview
        {
            get { return GetImageSource("ViewPageBreaksPreview32.ico"); }
        }

        #endregion ViewPageBreaksPreview

        #region ViewPageBreaksReset

        /// <summary>
        /// Gets the ViewPageBreaksReset image.
        /// </summary> 
        public static ImageSource ViewPageBreaksReset
        {
            get { return GetImageSource("ViewPageBreaksReset32.ico"); }
        }

        #endregion ViewPageBreaksReset

        #region PropertiesHomeNavigateComponents16

        /// <summary>
        /// Gets the PropertiesHomeNavigateComponents16 image.
        /// </summary>
        public static ImageSource PropertiesHomeNavigateComponents16
        {
            get { return GetImageSource("PropertiesHomeNavigateComponents16.ico"); }
        }

        #endregion PropertiesHomeNavigateComponents16

        #region PropertiesHomeNavigateChemistry16

        /// <summary>
        /// Gets the PropertiesHomeNavigateChemistry16 image.
        /// </summary>
        public static ImageSource PropertiesHomeNavigateChemistry16
        {
            get { return GetImageSource("PropertiesHomeNavigateChemistry16.ico"); }
        }

        #endregion PropertiesHomeNavigateChemistry16

        #region PropertiesHomeNavigateCustomize16

        /// <summary>
        /// Gets the PropertiesHomeNavigateCustomize16 image.
        /// </summary>
        public static ImageSource PropertiesHomeNavigateCustomize16
        {
            get { return GetImageSource("PropertiesHomeNavigateCustomize16.ico"); }
        }

        #endregion PropertiesHomeNavigateCustomize16

        #region PropertiesHomeNavigatePropSets16

        /// <summary>
        /// Gets the PropertiesHomeNavigatePropSets16 image.
        /// </summary>
        public static ImageSource PropertiesHomeNavigatePropSets16
        {
            get { return GetImageSource("PropertiesHomeNavigatePropSets16.ico"); }
        }

        #endregion PropertiesHomeNavigatePropSets16

        #region PropertiesHomeToolsMethodSelector16

        /// <summary>
        /// Gets the PropertiesHomeToolsMethodSelector16 image.
        /// </summary>
        public static ImageSource PropertiesHomeToolsMethodSelector16
        {
            get { return GetImageSource("PropertiesHomeToolsMethodSelector16.ico"); }
        }

        #endregion PropertiesHomeToolsMethodSelector16

        #region PropertiesHomeToolsCleanParameters16

        /// <summary>
        /// Gets the PropertiesHomeToolsCleanParameters16 image.
        /// </summary>
        public static ImageSource PropertiesHomeToolsCleanParameters16
        {
            get { return GetImageSource("PropertiesHomeToolsCleanParameters16.ico"); }
        }

        #endregion  PropertiesHomeToolsCleanParameters16 

        #region PropertiesHomeToolRetrieveParameters16

        /// <summary>
        /// Gets the PropertiesHomeToolRetrieveParameters16 image.
        /// </summary>
        public static ImageSource PropertiesHomeToolRetrieveParameters16
        {
            get { return GetImageSource("PropertiesHomeToolRetrieveParameters16.ico"); }
        }

        #endregion PropertiesHomeToolRetrieveParameters16

        #region PropertiesHomeRunModeEstimation16

        /// <summary>
        /// Gets the PropertiesHomeRunModeEstimation16 image.
        /// </summary>
        public static ImageSource PropertiesHomeRunModeEstimation16
        {
            get { return GetImageSource("PropertiesHomeRunModeEstimation16.ico"); }
        }

        #endregion PropertiesHomeRunModeEstimation16

        #region PropertiesHomeRunModeRegression16

        /// <summary>
        /// Gets the PropertiesHomeRunModeRegression16 image.
        /// </summary>
        public static ImageSource PropertiesHomeRunModeRegression16
        {
            get { return GetImageSource("PropertiesHomeRunModeRegression16.ico"); }
        }

        #endregion PropertiesHomeRunModeRegression16

        #region PropertiesHomeRunModeAnalysis16

        /// <summary>
        /// Gets the PropertiesHomeRunModeAnalysis16 image.
        /// </summary>
        public static ImageSource PropertiesHomeRunModeAnalysis16
        {
            get { return GetImageSource("PropertiesHomeRunModeAnalysis16.ico"); }
        }

        #endregion PropertiesHomeRunModeAnalysis16

        #region PropertiesHomeAnalysisBinary16

        /// <summary>
        /// Gets the PropertiesHomeAnalysisBinary16 image.
        /// </summary>
        public static ImageSource PropertiesHomeAnalysisBinary16
        {
            get { return GetImageSource("PropertiesHomeAnalysisBinary16.ico"); }
        }

        #endregion PropertiesHomeAnalysisBinary16

        #region PropertiesHomeAnalysisMixture16

        /// <summary>
        /// Gets the PropertiesHomeAnalysisMixture16 image.
        /// </summary>
        public static ImageSource PropertiesHomeAnalysisMixture16
        {
            get { return GetImageSource("PropertiesHomeAnalysisMixture16.ico"); }
        }

        #endregion PropertiesHomeAnalysisMixture16

        #region PropertiesHomeAnalysisTernaryMap16

        /// <summary>
        /// Gets the PropertiesHomeAnalysisTernaryMap16 image.
        /// </summary>
        public static ImageSource PropertiesHomeAnalysisTernaryMap16
        {
            get { return GetImageSource("PropertiesHomeAnalysisTernaryMap16.ico"); }
        }

        #endregion PropertiesHomeAnalysisTernaryMap16

        #region PropertiesHomeAnalysisResidueCurve16

        /// <summary>
        /// Gets the PropertiesHomeAnalysisResidueCurve16 image.
        /// </summary>
        public static ImageSource PropertiesHomeAnalysisResidueCurve16
        {
            get { return GetImageSource("PropertiesHomeAnalysisResidueCurve16.ico"); }
        }

        #endregion PropertiesHomeAnalysisResidueCurve16

        #region PropertiesHomeDataSourceDECHEMA16

        /// <summary>
        /// Gets the PropertiesHomeDataSourceDECHEMA16 image.
        /// </summary>
        public static ImageSource PropertiesHomeDataSourceDECHEMA16
        {
            get { return GetImageSource("PropertiesHomeDataSourceDECHEMA16.ico"); }
        }

        #endregion PropertiesHomeDataSourceDECHEMA16

        #region PropertiesHomeDrawStructure32

        /// <summary>
        /// Gets the PropertiesHomeDrawStructure32 image.
        /// </summary>
        public static ImageSource PropertiesHomeDrawStructure32
        {
            get { return GetImageSource("PropertiesHomeDrawStructure32.ico"); }
        }

        #endregion PropertiesHomeDrawStructure32

        #region Pure

        /// <summary>
        /// Gets the Pure image.
        /// </summary>
        public static ImageSource Pure
        {
            get { return GetImageSource("Pure16.ico"); }
        }

        #endregion Pure

        #region phaseenvelope

        /// <summary>
        /// Gets the phaseenvelope image.
        /// </summary>
        public static ImageSource phaseenvelope
        {
            // Lower-case member, distinct from PhaseEnvelope; it reads "Ptenvelop16.ico".
            get { return GetImageSource("Ptenvelop16.ico"); }
        }

        #endregion phaseenvelope

        #region ReconcileStreamAndBlock

        /// <summary>
        /// Gets the ReconcileStreamAndBlock image.
        /// </summary>
        public static ImageSource ReconcileStreamAndBlock
        {
            get { return GetImageSource("HomeRunReconcile16.ico"); }
        }

        #endregion ReconcileStreamAndBlock

        #region PlotArrowDown16

        /// <summary>
        /// Gets the ArrowDown16 image.
        /// </summary>
        public static ImageSource PlotArrowDown16
        {
            get { return GetImageSource("PlotArrowDown16.ico"); }
        }

        #endregion PlotArrowDown16

        #region PlotArrowLeft16

        /// <summary>
        /// Gets the PlotArrowLeft image.
        /// </summary>
        public static ImageSource PlotArrowLeft16
        {
            get { return GetImageSource("PlotArrowLeft16.ico"); }
        }

        #endregion PlotArrowLeft16

        #region PlotArrowRight16

        /// <summary>
        /// Gets the PlotArrowRight16 image.
        /// </summary>
        public static ImageSource PlotArrowRight16
        {
            get { return GetImageSource("PlotArrowRight16.ico"); }
        }

        #endregion PlotArrowRight16

        #region PlotArrowUp16

        /// <summary>
        /// Gets the PlotArrowUp16 image.
        /// </summary>
        public static ImageSource PlotArrowUp16
        {
            get { return GetImageSource("PlotArrowUp16.ico"); }
        }

        #endregion PlotArrowUp16

        #region PlotTernary1_16

        /// <summary>
        /// Gets the PlotTernary1_16 image.
        /// </summary>
        public static ImageSource PlotTernary1_16
        {
            get { return GetImageSource("PlotTernary1_16.ico"); }
        }

        #endregion PlotTernary1_16

        #region PlotTernary2_16

        /// <summary>
        /// Gets the PlotTernary2_16 image.
        /// </summary>
        public static ImageSource PlotTernary2_16
        {
            get { return GetImageSource("PlotTernary2_16.ico"); }
        }

        #endregion PlotTernary2_16

        #region new ribbon icons added in v8.7


        /// <summary>
        /// FontEnarge and FontShrink read two PNG files, each with its own key.
        /// </summary>
        public static ImageSource FontEnarge
        {
            get { return GetImageSource("fontsizeincrease.png"); }
        }

        public static ImageSource FontShrink
        {
            get { return GetImageSource("fontsizedecrease.png"); }
        }

        #endregion new ribbon icons added in v8.7

        #region begin v8.7

        /// <summary>
        /// Gets the OpenFile image.
        /// </summary>
        public static ImageSource Open
        {
            get { return GetImageSource("FileOpen32.ico"); }
        }

        public static ImageSource Help
        {
            // "MSHelp32.ico" is read unsized like every file in this part of the class.
            get { return GetImageSource("MSHelp32.ico"); }
        }
        #endregion begin v8.7

        #region Navigators

        public static ImageSource FlowsheetNavigator
        {
            // "Flowsheet24.ico" is not the file behind the Flowsheet property
            // ("HomeNavigateFlowsheet16.ico"), so the navigator image and the flowsheet image are
            // independent.
            get { return GetImageSource("Flowsheet24.ico"); }
        }

        public static ImageSource PropertiesNavigator
        {
            get { return GetImageSource("Methods24.ico"); }
        }

        public static ImageSource StartPage32
        {
            // "StartPage32.ico" and StartPageBackground's "StartPageBackground.png" are separate
            // entries.
            get { return GetImageSource("StartPage32.ico"); }
        }

        public static ImageSource MessagePanel32
        {
            get { return GetImageSource("MessagePanel32.ico"); }
        }
        #endregion

        #region EconShared
        public static ImageSource EconShared
        {
            get { return GetImageSource("EconShared32.ico"); }
        }
        #endregion

        #region SendToEconomic
        public static ImageSource SendToEconomic
        {
            get { return GetImageSource("FileExportAspenProcessEconomicAnalyzer32.ico"); }
        }
        #endregion

        #region UnitSets

        public static ImageSource UnitSets
        {
            get { return GetImageSource("UnitSets16.ico"); }
        }

        #endregion UnitSets

        #region Warning16

        public static ImageSource Warning16
        {
            get { return GetImageSource("Warning16.ico"); }
        }

        #endregion Warning16

        #region WhatsNew32

        public static ImageSource WhatsNew32
        {
            get { return GetImageSource("WhatsNew32.ico"); }
        }

        /// <summary>
        /// Same "WhatsNew32.ico" as WhatsNew32, so the two properties return one shared instance.
        /// </summary>
        public static ImageSource WhatsNew32InProperties
        {
            get { return GetImageSource("WhatsNew32.ico"); }
        }

        #endregion WhatsNew32

        #region WhatsNew16

        public static ImageSource WhatsNew16
        {
            get { return GetImageSource("WhatsNew16.ico"); }
        }

        /// <summary>
        /// Same "WhatsNew16.ico" as WhatsNew16, so they share one entry; the 16 and 32 images
        /// themselves are different files.
        /// </summary>
        public static ImageSource WhatsNew16InProperties
        {
            get { return GetImageSource("WhatsNew16.ico"); }
        }

        #endregion WhatsNew16

        #region Troubleshoot32

        public static ImageSource RibbonMapping32
        {
            get { return GetImageSource("RibbonMapping32.ico"); }
        }

        public static ImageSource Troubleshoot32
        {
            get { return GetImageSource("Troubleshoot32.ico"); }
        }

        #endregion Troubleshoot32

        #region ViewUpdateReadMe32

        public static ImageSource ViewUpdateReadMe32
        {
            get { return GetImageSource("ViewUpdateReadMe32.ico"); }
        }

        #endregion ViewUpdateReadMe32

        #region StopSign32

        public static ImageSource StopSign32
        {
            get { return GetImageSource("StopSign32.ico"); }
        }

        #endregion StopSign32

        #region APW

        /// <summary>
        /// Each G-prefixed property here loads its own G-prefixed file, for instance
        /// "GHomeViewFlowsheet16.ico" here against "HomeViewFlowsheet32.ico" for Simulation. The
        /// prefix is part of the file name, so these entries never coincide with the plain ones.
        /// </summary>
        public static ImageSource GViewFlowsheet16
        {
            get
            {
                return GetImageSource("GHomeViewFlowsheet16.ico");
            }
        }

        public static ImageSource GHomeRun16
        {
            get
            {
                return GetImageSource("GHomeRun16.ico");
            }
        }

        public static ImageSource GSnapshot16
        {
            get
            {
                return GetImageSource("GSnapshot16.ico");
            }
        }

        public static ImageSource GUnitSets16
        {
            get
            {
                return GetImageSource("GUnitSets16.ico");
            }
        }

        public static ImageSource GHomeSummaryModel16
        {
            get
            {
                return GetImageSource("GHomeSummaryModel16.ico");
            }
        }

        public static ImageSource GHomeAnalysisSensitivity216
        {
            get
            {
                return GetImageSource("GHomeAnalysisSensitivity216.ico");
            }
        }

        public static ImageSource GPlot16
        {
            get
            {
                return GetImageSource("GPlot16.ico");
            }
        }

        public static ImageSource GEOReportsSolver16
        {
            get
            {
                return GetImageSource("GEOReportsSolver16.ico");
            }
        }

        public static ImageSource GFlowsheet16
        {
            get
            {
                return GetImageSource("GFlowsheet16.ico");
            }
        }

        public static ImageSource GDrawText16
        {
            get
            {
                return GetImageSource("GDrawText16.ico");
            }
        }

        public static ImageSource GUnitOperationsWarnings16
        {
            get
            {
                return GetImageSource("GUnitOperationsWarnings16.ico");
            }
        }

        public static ImageSource GStreamResults16
        {
            get
            {
                return GetImageSource("GStreamResults16.ico");
            }
        }

        /// <summary>
        /// One-line getter with the same behaviour as the block-bodied ones above it.
        /// </summary>
        public static ImageSource GSection16
        {
            get { return GetImageSource("GSection16.ico"); }
        }

        public static ImageSource GHierarchyViewChild216
        {
            get { return GetImageSource("GHierarchyViewChild216.ico"); }
        }

        public static ImageSource GPropertiesHomeDrawStructure16
        {
            get { return GetImageSource("GPropertiesHomeDrawStructure16.ico"); }
        }

        public static ImageSource FileImportFile
        {
            // "FileImportFile32.ico" is separate from ImportFile's file; FileExportFile likewise
            // reads "FileExport32.ico" rather than ExportFile's "EOVariablesExport16.ico".
            get { return GetImageSource("FileImportFile32.ico"); }
        }

        public static ImageSource FileExportFile
        {
            get { return GetImageSource("FileExport32.ico"); }
        }
        #endregion

        #region Refresh
        public static ImageSource RefreshICON
        {
            get { return GetImageSource("Refresh32.ico"); }
        }
        #endregion
        #region PlusICON
        public static ImageSource PlusICON
        {
            get { return GetImageSource("ScenarioAdd-32.ico"); }
        }
        #endregion
        #region NewXChanger
        public static ImageSource NewXChanger
        {
            get { return GetImageSource("HeatExchangerAdd-32.ico"); }
        }
        #endregion
        #region RelocateHeatXChanger
        public static ImageSource RelocateHeatXChanger
        {
            get { return GetImageSource("HeatExchangerRelocate-32.ico"); }
        }
        #endregion
        #region ModifyXChanger
        public static ImageSource ModifyXChanger
        {
            get { return GetImageSource("HeatExchangerEdit-32.ico"); }
        }
        #endregion
        #region Summary
        public static ImageSource Summary
        {
            // A JPEG; the one-argument path decodes it through BitmapImage just like the .png and
            // .ico files.
            get { return GetImageSource("summary_icon.jpg"); }
        }
        #endregion
        #region CompositeCurves
        public static ImageSource CompositeCurves
        {
            // Bitmap files go through the same BitmapImage path; "CCurve.bmp" and "BGCCurve.bmp"
            // are two separate keys.
            get { return GetImageSource("CCurve.bmp"); }
        }
        #endregion
        #region UtilityCompositeCurves
        public static ImageSource UtilityCompositeCurves
        {
            get { return GetImageSource("BGCCurve.bmp"); }
        }
        #endregion
        #region StartEnergyAnalyzerComponet
        public static ImageSource StartEnergyAnalyzerComponet
        {
            get { return GetImageSource("Analyze32.ico"); }
        }
        #endregion

        #region ConstrainedMatches

        public static ImageSource ConstrainedMatches
        {
            get { return GetImageSource("ForbiddenMatches.bmp"); }
        }

        #endregion

        #region EnergyAnalysisSetup
        public static ImageSource EnergyAnalysisSetup
        {
            get { return GetImageSource("SetupTabs32.ico"); }
        }
        #endregion
        #region EnergyAnalysisRetrofitreport
        public static ImageSource EnergyAnalysisRetrofitreport
        {
            // A GIF whose name contains a space, "Retrofit report.gif"; both are kept verbatim in
            // the key and the URI string.
            get { return GetImageSource("Retrofit report.gif"); }
        }
        #endregion
        #region EnergyAnalysisSavingPotentials
        public static ImageSource EnergyAnalysisSavingPotentials
        {
            get { return GetImageSource("SavingsPotential32.ico"); }
        }
        #endregion

        #region FindObject
        /// <summary>
        /// Gets the FindObject32 image.
        /// </summary>
        public static ImageSource FindObject32
        {
            get { return GetImageSource("FindObject32.ico"); }
        }

        #endregion FindObject

        #region Find16
        /// <summary>
        /// Gets the FindObject16 image.
        /// </summary>
        public static ImageSource Find16
        {
            // "Find16.ico" is not Search16's "Search.png", nor FindObject32's file, so the three
            // search-style images are independent.
            get { return GetImageSource("Find16.ico"); }
        }

        #endregion Find16

        #region EngDashboard32

        /// <summary>
        /// Gets the EngDashboard32 image.
        /// </summary> 
        public static ImageSource EngDashboard32
        {
            // Shares "Dashboard32x32.png" with Dashboard, so both return the same instance.
            get { return GetImageSource("Dashboard32x32.png"); }
        }

        #endregion EngDashboard32

        #region FileSaveAsCompoundFile16

        /// <summary>
        /// Gets the FileSaveAsCompoundFile16 image.
        /// </summary> 
        public static ImageSource FileSaveAsCompoundFile16
        {
            // Cached under "apwz.ico16", distinct from the unsized "apwz.ico" entry used by
            // LanroVexAPWZIcon.
            get { return GetImageSource("apwz.ico", width: 16, height: 16); }
        }

        #endregion FileSaveAsCompoundFile16

        #region FileSaveAsLanroVexDoc16

        /// <summary>
        /// Gets the FileSaveAsLanroVexDoc16 image.
        /// </summary> 
        public static ImageSource FileSaveAsLanroVexDoc16
        {
            // Sized load of "apw.ico": the key becomes "apw.ico16", the file name plus width 16,
            // and the Icon constructor is asked for a 16 by 16 frame.
            get { return GetImageSource("apw.ico", width: 16, height: 16); }
        }

        #endregion FileSaveAsLanroVexDoc16

        #region FileSaveAsLanroVexBackup16

        /// <summary>
        /// Gets the FileSaveAsLanroVexBackup16 image.
        /// </summary> 
        public static ImageSource FileSaveAsLanroVexBackup16
        {
            // Takes the 16-pixel frame from a file whose name says 32. This works because the
            // sized loader picks the closest frame the .ico holds. The key is
            // "FileSaveAsLanroVexBackup32.ico16", separate from LanroVexBackupFileIcon's unsized
            // entry.
            get { return GetImageSource("FileSaveAsLanroVexBackup32.ico", width: 16, height: 16); }
        }


        #endregion FileSaveAsLanroVexBackup16

        #region FileOpenTemplate16

        /// <summary>
        /// Gets the FileOpenTemplate16 image.
        /// </summary> 
        public static ImageSource FileOpenTemplate16
        {
            // Cached under "apt.ico16", separate from LanroVexAPTIcon's unsized "apt.ico" entry.
            get { return GetImageSource("apt.ico", width: 16, height: 16); }
        }

        #endregion FileOpenTemplate16

        #region APropertiesCompoundFile16

        /// <summary>
        /// Gets the APropertiesCompoundFile16 image.
        /// </summary> 
        public static ImageSource APropertiesCompoundFile16
        {
            // Asks the sized loader for the 16-pixel frame of "APropertiesCompoundFile32.ico",
            // cached as "APropertiesCompoundFile32.ico16". APropertyCompoundIcon reads the same
            // file unsized under the bare name, so the two are separate objects.
            get { return GetImageSource("APropertiesCompoundFile32.ico", width: 16, height: 16); }
        }

        #endregion APropertiesCompoundFile16

        #region APropertiesDoc16

        /// <summary>
        /// Gets the APropertiesDoc16 image.
        /// </summary> 
        public static ImageSource APropertiesDoc16
        {
            // Key "APropertiesDoc32.ico16"; APropertyDocumentIcon reads this file without a size
            // under "APropertiesDoc32.ico", so the 16-pixel and unsized images are held apart.
            get { return GetImageSource("APropertiesDoc32.ico", width: 16, height: 16); }
        }

        #endregion APropertiesDoc16

        #region APropertiesBackup16

        /// <summary>
        /// Gets the APropertiesBackup16 image.
        /// </summary> 
        public static ImageSource APropertiesBackup16
        {
            // The 16-pixel frame of "APropertiesBackup32.ico", keyed "APropertiesBackup32.ico16";
            // the unsized read by APropertyBackBackupFileIcon is a different entry.
            get { return GetImageSource("APropertiesBackup32.ico", width: 16, height: 16); }
        }

        #endregion APropertiesBackup16

        #region APropertiesTemplate16

        /// <summary>
        /// Gets the APropertiesTemplate16 image.
        /// </summary> 
        public static ImageSource APropertiesTemplate16
        {
            // Sized read keyed "APropertiesTemplate32.ico16", independent of the unsized entry
            // made by APropertyTemplateFileIcon.
            get { return GetImageSource("APropertiesTemplate32.ico", width: 16, height: 16); }
        }

        #endregion APropertiesTemplate16

        #region Batch/Continunous Modes

        /// <summary>
        /// Gets the BatchProcess image.
        /// </summary>
        public static ImageSource BatchProcess
        {
            get { return GetImageSource("BatchProcess.ico"); }
        }

        /// <summary>
        /// Gets the ContinousProcess image.
        /// </summary>
        public static ImageSource ContinuousProcess
        {
            get { return GetImageSource("ContinuousProcess.ico"); }
        }

        #endregion Batch/Continunous Modes

        #region Pause32

        /// <summary>
        /// Gets the Pause32 image.
        /// </summary>
        public static ImageSource Pause32
        {
            // "Pause-32.ico" is a separate file from Pause's "QATPause-16.ico", not a larger frame
            // of it.
            get { return GetImageSource("Pause-32.ico"); }
        }

        #endregion Pause32

        #region Reinit32

        /// <summary>
        /// Gets the Reinit32 image.
        /// </summary>
        public static ImageSource Reinit32
        {
            get { return GetImageSource("Reinit-32.ico"); }
        }

        #endregion Reinit32

        #region Rewind32

        /// <summary>
        /// Gets the Rewind image.
        /// </summary>
        public static ImageSource Rewind32
        {
            get { return GetImageSource("Rewind-32.ico"); }
        }

        #endregion Rewind32

        #region Run32

        /// <summary>
        /// Gets the Run32 image.
        /// </summary>
        public static ImageSource Run32
        {
            // Run32's "Run-32.ico" is unrelated to Run's "QATRun-16.ico" and to the "Run.png" of
            // TimeStampRunid; all three are distinct keys.
            get { return GetImageSource("Run-32.ico"); }
        }

        #endregion Run32

        #region Step32

        /// <summary>
        /// Gets the Step image.
        /// </summary>
        public static ImageSource Step32
        {
            get { return GetImageSource("Step-32.ico"); }
        }

        #endregion Step32

        #region Stop32

        /// <summary>
        /// Gets the Stop image.
        /// </summary>
        public static ImageSource Stop32
        {
            get { return GetImageSource("Stop-32.ico"); }
        }

        #endregion Stop32

        #region SendToBack16

        /// <summary>
        /// Gets the Send To Back image.
        /// </summary>
        public static ImageSource SendToBack16
        {
            // The file is spelt "SendtoBack16.ico" with a lower-case t; the literal must match the
            // embedded name as written.
            get { return GetImageSource("SendtoBack16.ico"); }
        }

        #endregion SendToBack16

        #region BringToFront16

        /// <summary>
        /// Gets the Bring To Front image.
        /// </summary>
        public static ImageSource BringToFront16
        {
            get { return GetImageSource("BringtoFront16.ico"); }
        }

        #endregion BringToFront16

        #region Next32

        /// <summary>
        /// Gets the Next image.
        /// </summary>
        public static ImageSource Next32
        {
            get { return GetImageSource("Next-32.ico"); }
        }

        #endregion Next32

        #region ReconcileStreams32

        /// <summary>
        /// Gets the ReconcileStreams image.
        /// </summary>
        public static ImageSource ReconcileStreams32
        {
            get { return GetImageSource("ReconcileStreams-32.ico"); }
        }

        #endregion ReconcileStreams32

        #region Exit

        /// <summary>
        /// Gets the Exit icon image.
        /// </summary>
        public static ImageSource Exit
        {
            get { return GetImageSource("exit_icon.ico"); }
        }

        #endregion Exit

        #region Options16

        /// <summary>
        /// Gets the Options icon image.
        /// </summary>
        public static ImageSource Options16
        {
            get { return GetImageSource("Options16.ico"); }
        }

        #endregion Options16

        #region Open_Recent

        /// <summary>
        /// Gets the Open_Recent icon image.
        /// </summary>
        public static ImageSource Open_Recent
        {
            get { return GetImageSource("open_recent.ico"); }
        }

        #endregion Open_Recent

        #region LanroVexTemplateFileIcon

        /// <summary>
        /// Gets the LanroVex Template File icon image.
        /// </summary>
        public static ImageSource LanroVexTemplateFileIcon
        {
            get { return GetImageSource("FileOpenTemplate32.ico"); }
        }

        #endregion LanroVexTemplateFileIcon

        #region LanroVexInputFileIcon

        /// <summary>
        /// Gets the LanroVex Import File image.
        /// </summary>
        public static ImageSource LanroVexInputFileIcon
        {
            // No property in this class reads "FileSaveAsInputFile32.ico" through the sized
            // loader, so this file has exactly one cache entry.
            get { return GetImageSource("FileSaveAsInputFile32.ico"); }
        }

        #endregion LanroVexInputFileIcon

        #region LanroVexAPWIcon

        /// <summary>
        /// Gets the LanroVexAPWIcon image.
        /// </summary>
        public static ImageSource LanroVexAPWIcon
        {
            // Unsized load, keyed "apw.ico", so it is independent of FileSaveAsLanroVexDoc16's
            // sized entry.
            get { return GetImageSource("apw.ico"); }
        }

        #endregion LanroVexAPWIcon

        #region LanroVexAPWZIcon

        /// <summary>
        /// Gets the LanroVexAPWZIcon image.
        /// </summary>
        public static ImageSource LanroVexAPWZIcon
        {
            get { return GetImageSource("apwz.ico"); }
        }

        #endregion LanroVexAPWZIcon

        #region LanroVexAPTIcon

        /// <summary>
        /// Gets the LanroVexAPTIcon image.
        /// </summary>
        public static ImageSource LanroVexAPTIcon
        {
            get { return GetImageSource("apt.ico"); }
        }

        #endregion LanroVexAPTIcon

        #region LanroVexBackupFileIcon

        /// <summary>
        /// Gets the LanroVex Backup File image.
        /// </summary>
        public static ImageSource LanroVexBackupFileIcon
        {
            get { return GetImageSource("FileSaveAsLanroVexBackup32.ico"); }
        }

        #endregion LanroVexBackupFileIcon

        #region LanroVexDocumentFileIcon

        /// <summary>
        /// Gets the LanroVex Document File image.
        /// </summary>
        public static ImageSource LanroVexDocumentFileIcon
        {
            // "FileSaveAsLanroVexDoc32.ico" is not the file behind the 16-pixel save-as document
            // property, which reads "apw.ico", so the two share no cache entry.
            get { return GetImageSource("FileSaveAsLanroVexDoc32.ico"); }
        }

        #endregion LanroVexDocumentFileIcon

        #region LanroVexCompoundFileIcon

        /// <summary>
        /// Gets the LanroVex Compound File image.
        /// </summary>
        public static ImageSource LanroVexCompoundFileIcon
        {
            // Likewise the 16-pixel save-as compound property reads "apwz.ico", not this
            // "FileSaveAsCompoundFile32.ico", so the large and small compound images are unrelated
            // files.
            get { return GetImageSource("FileSaveAsCompoundFile32.ico"); }
        }

        #endregion LanroVexDocumentFileIcon

        #region APropertyBackBackupFileIcon

        /// <summary>
        /// Gets the APropertyBackupFileIcon image.
        /// </summary>
        public static ImageSource APropertyBackBackupFileIcon
        {
            // Unsized read keyed by the bare name "APropertiesBackup32.ico"; APropertiesBackup16
            // asks for the same file at 16 pixels under "APropertiesBackup32.ico16".
            get { return GetImageSource("APropertiesBackup32.ico"); }
        }

        #endregion APropertyBackBackupFileIcon

        #region APropertyTemplateFileIcon

        /// <summary>
        /// Gets the APropertyTemplateFileIcon image.
        /// </summary>
        public static ImageSource APropertyTemplateFileIcon
        {
            // Bare-name key "APropertiesTemplate32.ico", separate from the ".ico16" entry of
            // APropertiesTemplate16.
            get { return GetImageSource("APropertiesTemplate32.ico"); }
        }

        #endregion APropertyTemplateFileIcon

        #region APropertyInputFileIcon

        /// <summary>
        /// Gets the APropertyInputFileIcon image.
        /// </summary>
        public static ImageSource APropertyInputFileIcon
        {
            // Only this property reads "APropertiesInputFile32.ico", and only unsized, so it has a
            // single entry.
            get { return GetImageSource("APropertiesInputFile32.ico"); }
        }

        #endregion APropertyInputFileIcon

        #region APropertyDocumentIcon

        /// <summary>
        /// Gets the APropertyDocumentIcon image.
        /// </summary>
        public static ImageSource APropertyDocumentIcon
        {
            // Unsized counterpart of APropertiesDoc16; the same file appears twice in the cache,
            // once per key.
            get { return GetImageSource("APropertiesDoc32.ico"); }
        }

        #endregion APropertyDocumentIcon

        #region APropertyCompoundIcon

        /// <summary>
        /// Gets the APropertyCompoundIcon image.
        /// </summary> 
        public static ImageSource APropertyCompoundIcon
        {
            // Unsized counterpart of APropertiesCompoundFile16, keyed
            // "APropertiesCompoundFile32.ico".
            get { return GetImageSource("APropertiesCompoundFile32.ico"); }
        }

        #endregion APropertyCompoundIcon 

        #region ACE

        public static ImageSource Community
        {
            get
            {
                return GetImageSource("Community-32.ico");
            }
        }

        public static ImageSource News
        {
            get
            {
                // A PNG among .ico neighbours; the one-argument path handles both formats alike.
                return GetImageSource("News-32.png");
            }
        }

        public static ImageSource NewsGlobal
        {
            get
            {
                return GetImageSource("NewsGlobal-32.ico");
            }
        }

        #endregion ACE

        #region EditColor16

        public static ImageSource EditColor16
        {
            // The literal, not the property name, decides the image: this 16-named property reads
            // "Gears32.ico" unsized.
            get { return GetImageSource("Gears32.ico"); }
        }

        #endregion

        #region Square32

        public static ImageSource Square32
        {
            get { return GetImageSource("Square32.ico"); }
        }

        #endregion Square32

        #region OverSpecified32

        /// <summary>
        /// OverSpecified32 and UnderSpecified32 read two files, so each state has its own entry.
        /// </summary>
        public static ImageSource OverSpecified32
        {
            get { return GetImageSource("OverSpecified32.ico"); }
        }

        #endregion OverSpecified32

        #region UnderSpecified32

        public static ImageSource UnderSpecified32
        {
            get { return GetImageSource("UnderSpecified32.ico"); }
        }

        #endregion UnderSpecified32

        #region Incomplete16

        public static ImageSource Incomplete16
        {
            get { return GetImageSource("Incomplete16.ico"); }
        }

        #endregion Incomplete16

        #region AddProperties

        public static ImageSource AddProperties
        {
            get { return GetImageSource("Add_Properties.png"); }
        }

        #endregion

        #region ManageProperties

        public static ImageSource ManageProperties
        {
            get { return GetImageSource("Edit_Properties.png"); }
        }

        #endregion

        #region ManageSnapshots

        public static ImageSource ManageSnapshots
        {
            get { return GetImageSource("ManageSnapshots.ico"); }
        }

        #endregion

        #region TakeSnapshot

        public static ImageSource TakeSnapshot
        {
            get { return GetImageSource("TakeSnapshot.ico"); }
        }

        #endregion

        #region RunSettings

        public static ImageSource RunSettings
        {
            get { return GetImageSource("RunSettings.ico"); }
        }

        #endregion

        #region StripChart

        public static ImageSource StripChart
        {
            get { return GetImageSource("StripChart16.ico"); }
        }

        #endregion StripChart

        #region StripChart32

        /// <summary>
        /// Gets the StripChart32 image.
        /// </summary>
        public static ImageSource StripChart32
        {
            // StripChart reads "StripChart16.ico" and StripChart32 reads "StripChart32.ico"; these
            // are two files, not two frames of one.
            get { return GetImageSource("StripChart32.ico"); }
        }

        #endregion StripChart

        #region ProfilePlot

        public static ImageSource ProfilePlot
        {
            get { return GetImageSource("ProfilePlot16.ico"); }
        }

        #endregion ProfilePlot

        #region CompositionPlot

        public static ImageSource CompositionPlot
        {
            get { return GetImageSource("composition.ico"); }
        }

        #endregion CompositionPlot

        #region Custom1Plot

        public static ImageSource Custom1Plot
        {
            get { return GetImageSource("Custom1Plot.ico"); }
        }

        #endregion Custom1Plot

        #region DutyPlot

        public static ImageSource DutyPlot
        {
            get { return GetImageSource("Duty.ico"); }
        }

        #endregion DutyPlot

        #region HoldupPlot

        public static ImageSource HoldupPlot
        {
            get { return GetImageSource("Holdup.ico"); }
        }
        #endregion HoldupPlot

        #region PressurePlot

        public static ImageSource PressurePlot
        {
            get { return GetImageSource("pres.ico"); }
        }

        #endregion PressurePlot

        #region ReactionRatesPlot

        public static ImageSource ReactionRatesPlot
        {
            get { return GetImageSource("reacrate.ico"); }
        }

        #endregion ReactionRatesPlot

        #region TemperaturePlot

        public static ImageSource TemperaturePlot
        {
            get { return GetImageSource("temp.ico"); }
        }

        #endregion TemperaturePlot

        #region Solubility

        public static ImageSource Solubility
        {
            get { return GetImageSource("Solubility.ico"); }
        }

        #endregion Solubility

        #region ABEDataSheets

        public static ImageSource ABEDataSheets
        {
            get { return GetImageSource("Datasheets.ico"); }
        }

        #endregion ABEDataSheets

        #region UnitProcedures16

        public static ImageSource UnitProcedures16
        {
            get { return GetImageSource("UnitProcedures16.ico"); }
        }

        #endregion UnitProcedures16

        #region DIPPR

        public static ImageSource DIPPR16
        {
            get { return GetImageSource("DIPPR_Icon_16x16.png"); }
        }

        #endregion DIPPR

        #region LanroVexAI32

        public static ImageSource LanroVexAI32
        {
            get { return GetImageSource("LanroVex_AI_32.ico"); }
        }

        #endregion LanroVexAI32

        #region About32

        public static ImageSource About32
        {
            get { return GetImageSource("About32.ico"); }
        }

        #endregion About32

        #region Dynamic

        public static ImageSource DynamicPic1
        {
            // The name includes a subfolder. Appended after ;component/Images/ it yields a path
            // ending Images/DynamicPic/1.png, so this file sits one level below the other images,
            // and the key is the whole relative string "DynamicPic/1.png".
            get { return GetImageSource("DynamicPic/1.png"); }
        }

        public static ImageSource DynamicPic2
        {
            get { return GetImageSource("DynamicPic/2.png"); }
        }

        public static ImageSource DynamicPic3
        {
            get { return GetImageSource("DynamicPic/3.png"); }
        }

        public static ImageSource DynamicPic4
        {
            // The four DynamicPic properties read 1.png to 4.png from that subfolder, each under
            // its own key.
            get { return GetImageSource("DynamicPic/4.png"); }
        }

        #endregion Dynamic

        #region EditUndo

        public static ImageSource EditUndo
        {
            // EditUndo and EditRedo read "EditUndo.png" and "EditRedo.png" as separate entries.
            get { return GetImageSource("EditUndo.png"); }
        }

        #endregion Undo
        #region EditRedo

        public static ImageSource EditRedo
        {
            get { return GetImageSource("EditRedo.png"); }
        }

        #endregion Redo

        #region Font

        public static ImageSource FontBold
        {
            // FontBold, FontItalic and FontUnderScore read three PNGs; FontUnderScore's file is
            // "Underline.png", so the literal rather than the property name decides which file
            // loads.
            get { return GetImageSource("bold.png"); }
        }

        public static ImageSource FontItalic
        {
            get { return GetImageSource("italic.png"); }
        }

        public static ImageSource FontUnderScore
        {
            get { return GetImageSource("Underline.png"); }
        }

        public static ImageSource LeftAlign
        {
            get { return GetImageSource("LeftAlign.png"); }
        }
        public static ImageSource RightAlign
        {
            get { return GetImageSource("RightAlign.png"); }
        }
        public static ImageSource CenterAlign
        {
            get { return GetImageSource("CenterAlign.png"); }
        }

        /// <summary>
        /// Color0 to Color15 are sixteen separate PNG files, each with its own key and each loaded
        /// only when its own property is first read; reading one does not load the others.
        /// </summary>
        public static ImageSource Color0
        {
            get { return GetImageSource("Color0.png"); }
        }
        public static ImageSource Color1
        {
            get { return GetImageSource("Color1.png"); }
        }
        public static ImageSource Color2
        {
            get { return GetImageSource("Color2.png"); }
        }
        public static ImageSource Color3
        {
            get { return GetImageSource("Color3.png"); }
        }
        public static ImageSource Color4
        {
            get { return GetImageSource("Color4.png"); }
        }
        public static ImageSource Color5
        {
            get { return GetImageSource("Color5.png"); }
        }
        public static ImageSource Color6
        {
            get { return GetImageSource("Color6.png"); }
        }
        public static ImageSource Color7
        {
            get { return GetImageSource("Color7.png"); }
        }
        public static ImageSource Color8
        {
            get { return GetImageSource("Color8.png"); }
        }
        public static ImageSource Color9
        {
            get { return GetImageSource("Color9.png"); }
        }
        public static ImageSource Color10
        {
            get { return GetImageSource("Color10.png"); }
        }
        public static ImageSource Color11
        {
            get { return GetImageSource("Color11.png"); }
        }
        public static ImageSource Color12
        {
            get { return GetImageSource("Color12.png"); }
        }
        public static ImageSource Color13
        {
            get { return GetImageSource("Color13.png"); }
        }
        public static ImageSource Color14
        {
            get { return GetImageSource("Color14.png"); }
        }
        public static ImageSource Color15
        {
            get { return GetImageSource("Color15.png"); }
        }
        /// <summary>
        /// LineType0 to LineType6 are seven PNG files, cached independently in the same way as the
        /// colour swatches.
        /// </summary>
        public static ImageSource LineType0
        {
            get { return GetImageSource("LineType0.png"); }
        }
        public static ImageSource LineType1
        {
            get { return GetImageSource("LineType1.png"); }
        }
        public static ImageSource LineType2
        {
            get { return GetImageSource("LineType2.png"); }
        }
        public static ImageSource LineType3
        {
            get { return GetImageSource("LineType3.png"); }
        }
        public static ImageSource LineType4
        {
            get { return GetImageSource("LineType4.png"); }
        }
        public static ImageSource LineType5
        {
            get { return GetImageSource("LineType5.png"); }
        }
        public static ImageSource LineType6
        {
            get { return GetImageSource("LineType6.png"); }
        }

        #endregion Font

        public static ImageSource CustomerSupport32
        {
            get { return GetImageSource("CustomerSupport32.ico"); }
        }

        /// <summary>
        /// Shares "HomeRunTroubleshoot16.ico" with HomeRunTroubleshoot16, so both names return the
        /// same object.
        /// </summary>
        public static ImageSource HomeRunTroubleshoot
        {
            get { return GetImageSource("HomeRunTroubleshoot16.ico"); }
        }

        #region Plot16

        #region PLAddCurve16

        public static ImageSource PLAddCurve16
        {
            get { return GetImageSource("PLAddCurve16.ico"); }
        }

        #endregion PLAddCurve16

        #region PLDisplayPlot16

        public static ImageSource PLDisplayPlot16
        {
            get { return GetImageSource("PLDisplayPlot16.ico"); }
        }

        #endregion PLDisplayPlot16

        #region PLSetValue16

        public static ImageSource PLSetValue16
        {
            get { return GetImageSource("PLSetValue16.ico"); }
        }

        #endregion PLSetValue16

        #region CustomPlot

        public static ImageSource CustomPlot
        {
            get { return GetImageSource("CustomPlot.ico"); }
        }

        #endregion CustomPlot

        #region ParametricPlot

        public static ImageSource ParametricPlot
        {
            get { return GetImageSource("ParametricPlot.ico"); }
        }

        #endregion ParametricPlot

        #region AddCurve32

        public static ImageSource AddCurve32
        {
            get { return GetImageSource("AddCurve32.ico"); }
        }

        #endregion AddCurve32

        #region Plot_Icons

        public static ImageSource PlotIcons2DPNG
        {
            // The extension is upper-case ".PNG". The cache key keeps that case, so a literal
            // spelt with ".png" would be a different key.
            get { return GetImageSource("Plot_Icons_2D.PNG"); }
        }

        public static ImageSource PlotIcons3DPNG
        {
            get { return GetImageSource("Plot_Icons_3D.PNG"); }
        }

        #endregion Plot_Icons

        #endregion Plot16

        #region 27061

        public static ImageSource ACESearchButton
        {
            // "Magnify32x32-2.ico" is read unsized; the 32x32 in its name is not passed to the
            // loader.
            get { return GetImageSource("Magnify32x32-2.ico"); }
        }

        public static ImageSource Search16
        {
            get { return GetImageSource("Search.png"); }
        }

        public static ImageSource AspenONEHomepageButton
        {
            get { return GetImageSource("aspenONEHomepage-32.ico"); }
        }

        #endregion 27061

        #region DoubleCheckEOMode17198

        public static ImageSource Caution16
        {
            // "Caution16.ico" is separate from Warning16's "Warning16.ico".
            get { return GetImageSource("Caution16.ico"); }
        }

        #endregion DoubleCheckEOMode17198

        #region Unit_op_status

        /// <summary>
        /// The four unit-operation status images read Status-prefixed files, distinct from the Form
        /// and Folder status files earlier, so none of them share entries.
        /// </summary>
        public static ImageSource StatusError16
        {
            get
            {
                return GetImageSource("StatusError16.ico");
            }
        }

        public static ImageSource StatusComplete16
        {
            get
            {
                return GetImageSource("StatusComplete16.ico");
            }
        }

        public static ImageSource StatusIncomplete16
        {
            get
            {
                return GetImageSource("StatusIncomplete16.ico");
            }
        }

        public static ImageSource StatusInputChanged16
        {
            get
            {
                return GetImageSource("StatusInputChanged16.ico");
            }
        }

        #endregion Unit_op_status

        #region Status index

        public static ImageSource Wait
        {
            // "Wait.png" is the only image file in this status region; Ready below loads nothing.
            get { return GetImageSource("Wait.png"); }
        }

        /// <summary>
        /// Returns null without calling GetImageSource, so nothing is added to the cache, and an
        /// Image bound to it shows nothing.
        /// </summary>
        public static ImageSource Ready
        {
            get { return null; }
        }

        #endregion Status index

        #region AspenONEDirectoryButton

        public static ImageSource AspenONEExchangeButtonImg
        {
            get { return GetImageSource("AspenONEExchange-32.ico"); }
        }

        #endregion

        #region SpecChemPlot

        public static ImageSource SpecChemPlot_Axes_16x16
        {
            // Each SpecChemPlot image has separate 16x16 and 32x32 files, all read unsized, so the
            // size in the name comes from the file rather than from a loader request.
            get { return GetImageSource("SpecChemPlot_Axes_16x16.ico"); }
        }

        public static ImageSource SpecChemPlot_Axes_32x32
        {
            get { return GetImageSource("SpecChemPlot_Axes_32x32.ico"); }
        }

        public static ImageSource SpecChemPlot_Axis_Map_16x16
        {
            get { return GetImageSource("SpecChemPlot_Axis_Map_16x16.ico"); }
        }

        public static ImageSource SpecChemPlot_Axis_Map_32x32
        {
            get { return GetImageSource("SpecChemPlot_Axis_Map_32x32.ico"); }
        }

        public static ImageSource SpecChemPlot_Find_Variables_16x16
        {
            get { return GetImageSource("SpecChemPlot_Find_Variables_16x16.ico"); }
        }

        public static ImageSource SpecChemPlot_Find_Variables_32x32
        {
            get { return GetImageSource("SpecChemPlot_Find_Variables_32x32.ico"); }
        }

        public static ImageSource SpecChemPlot_Format_Fonts_16x16
        {
            get { return GetImageSource("SpecChemPlot_Format_Fonts_16x16.ico"); }
        }

        public static ImageSource SpecChemPlot_Format_Fonts_32x32
        {
            get { return GetImageSource("SpecChemPlot_Format_Fonts_32x32.ico"); }
        }

        public static ImageSource SpecChemPlot_Format_Variables_16x16
        {
            get { return GetImageSource("SpecChemPlot_Format_Variables_16x16.ico"); }
        }

        public static ImageSource SpecChemPlot_Format_Variables_32x32
        {
            get { return GetImageSource("SpecChemPlot_Format_Variables_32x32.ico"); }
        }

        #endregion

        #region Unit_Procedure_Results_16x16

        public static ImageSource Unit_Procedure_Results_16x16
        {
            // Read unsized like the others; the 16x16 in the name refers to the file itself.
            get { return GetImageSource("Unit_Procedure_Results_16x16.png"); }
        }

        #endregion

        #endregion Images (classes abstracted from 'ResourceManager')
        #region Utilities methods

        /// <summary>
        /// Reads an image embedded in the assembly based on its file name
        /// and returns the ImageSource object for the image.
        /// </summary>
        /// <param name="imageFileName">The name of the image file without path name.</param>
        /// <returns>Returns the ImageSource object based on the image.</returns>
        static ImageSource GetImageSource(string imageFileName)
        {
            // The check comes first so the URI is built and the image created at most once per
            // name; on a hit the method goes straight to the return below.
            if(!_imageSources.ContainsKey(imageFileName))
            {
                var completeImagePath = new System.Text.StringBuilder();
                completeImagePath.Append("pack://application:,,,/");
                // Naming the assembly that holds this class, taken from typeof, makes the path
                // resolve inside this assembly's embedded Images folder even when the running
                // application's entry assembly is a different one.
                completeImagePath.Append(typeof(ImageResources).Assembly.FullName);
                completeImagePath.Append(";component/Images/");
                // The file name is appended unchanged, so a subfolder in it such as DynamicPic/
                // becomes part of the path and any space stays as written.
                completeImagePath.Append(imageFileName);

                // RelativeOrAbsolute lets Uri accept the string without requiring it to be
                // absolute, unlike the plain constructor used by the sized overload. Add throws on
                // an existing key, which the ContainsKey test above prevents on this path. The key
                // stored is the bare file name.
                _imageSources.Add(imageFileName, new BitmapImage(new Uri(completeImagePath.ToString(), UriKind.RelativeOrAbsolute)));
            }
            // Reached on both a hit and a miss, so the caller receives the instance held in the
            // cache, not a newly made copy.
            return _imageSources[imageFileName];
        }

        /// <summary>
        /// Loads one image of a requested pixel size out of a multi-image .ico resource. The
        /// System.Drawing Icon constructor that takes a Size picks the closest entry the icon file
        /// contains, which lets a 32-named file serve a 16-pixel slot. Results are cached like the
        /// single-argument overload but under a different key, so a file loaded both with and
        /// without a size ends up as two distinct cached objects. For example, "apw.ico" through
        /// LanroVexAPWIcon and through FileSaveAsLanroVexDoc16 are separate objects.
        /// </summary>
        static ImageSource GetImageSource(string imageFileName, int width, int height)
        {
            // The key is the name plus the width only; for example "apt.ico" with width 16 gives
            // "apt.ico16". Height is not part of the key, and every sized call in this class
            // passes equal width and height.
            var key = imageFileName + width.ToString();
            if(!_imageSources.ContainsKey(key))
            {
                var completeImagePath = new System.Text.StringBuilder();
                completeImagePath.Append("pack://application:,,,/");
                completeImagePath.Append(typeof(ImageResources).Assembly.FullName);
                completeImagePath.Append(";component/Images/");
                completeImagePath.Append(imageFileName);

                // The plain Uri constructor requires an absolute URI string, which the pack prefix
                // supplies.
                var uri = new Uri(completeImagePath.ToString());

                // GetResourceStream opens the embedded file named by the same pack path the other
                // overload builds, and System.Drawing parses it as an icon. This path therefore
                // only reads .ico files, while the BitmapImage path also reads png, jpg, bmp and
                // gif. The Size is written as System.Drawing.Size because both System.Drawing and
                // System.Windows are imported and each defines a Size type.
                var ico = new Icon(Application.GetResourceStream(uri).Stream, new System.Drawing.Size(width, height));

                // Whatever IconHelper.ToImageSource returns is stored under the sized key, so a
                // later call with the same name and width returns it without reopening the stream.
                _imageSources.Add(key, IconHelper.ToImageSource(ico));
            }
            // Returns the entry under the sized key, whether it was just added or already present.
            return _imageSources[key];
        }

        #endregion Utilities methods
    }
}
