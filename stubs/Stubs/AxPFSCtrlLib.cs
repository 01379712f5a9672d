// Stand-in for the ActiveX interop of the flowsheet drawing control (AxPFSCtrlLib): a plain
// Windows Forms control with the members, events and event arguments the program uses. It keeps
// the settings it is given and draws nothing; no flowsheet engine or renderer is rebuilt.
using System;

namespace AxPFSCtrlLib
{
    public partial class _DPfsctrlEvents_BlockVisibleChangingEvent : EventArgs { public string bstrType; }
    public partial class _DPfsctrlEvents_CreateBlockEvent : EventArgs { }
    public partial class _DPfsctrlEvents_DeleteBlockObjectEvent : EventArgs { public string bstrID; public string bstrObjectType; }
    public partial class _DPfsctrlEvents_DoOleVerbEvent : EventArgs { public int nID; public object pOleObj; }
    public partial class _DPfsctrlEvents_GetObjectDescriptionTextEvent : EventArgs { public string bstrPath; }
    public partial class _DPfsctrlEvents_GetStreamPSVNameEvent : EventArgs { public string bstrStreamFullPath; public int iObjectType; }
    public partial class _DPfsctrlEvents_LoadingWPFFormEvent : EventArgs { public string bstrPath; public int iFormType; public int iTargetClass; }
    public partial class _DPfsctrlEvents_OnAddPSVBlockEvent : EventArgs { public string bstrStreamFullPath; public int iPSVObjectType; }
    public partial class _DPfsctrlEvents_OnDeletePSVBlockEvent : EventArgs { public string bstrPSVName; public string bstrStreamID; }
    public partial class _DPfsctrlEvents_OnDoubleClickEvent : EventArgs { public int type; }
    public partial class _DPfsctrlEvents_OnDropFilesEvent : EventArgs { public string varFiles; }
    public partial class _DPfsctrlEvents_OnEditStreamSummaryFormEvent : EventArgs { public string bstrObjectName; public int iTargetObjectClass; }
    public partial class _DPfsctrlEvents_OnGetPSVBlockDescriptionEvent : EventArgs { public string bstrBlockName; public int iBlockType; }
    public partial class _DPfsctrlEvents_OnGetPSVBlockErrorLevelEvent : EventArgs { public string bstrPSVBlockID; }
    public partial class _DPfsctrlEvents_OnPSVBlockExchangeTypeEvent : EventArgs { public string bstrPSVBlockID; public int iNewType; }
    public partial class _DPfsctrlEvents_OnRequestPSVBlockTypeEvent : EventArgs { public string bstrPSVBlockIDs; }
    public partial class _DPfsctrlEvents_OnSelectEvent : EventArgs { public int type; }
    public partial class _DPfsctrlEvents_OnZoomChangedEvent : EventArgs { public double newScale; }
    public partial class _DPfsctrlEvents_PSVAttachedPSVToStreamEvent : EventArgs { }
    public partial class _DPfsctrlEvents_RenameBlockObjectEvent : EventArgs { public string bstrNewName; public string bstrObjectType; public string bstrOldName; }
    public partial class _DPfsctrlEvents_UpdateSettingsEvent : EventArgs { }

    public delegate void _DPfsctrlEvents_BlockVisibleChangingEventHandler(object sender, _DPfsctrlEvents_BlockVisibleChangingEvent e);
    public delegate void _DPfsctrlEvents_CreateBlockEventHandler(object sender, _DPfsctrlEvents_CreateBlockEvent e);
    public delegate void _DPfsctrlEvents_DeleteBlockObjectEventHandler(object sender, _DPfsctrlEvents_DeleteBlockObjectEvent e);
    public delegate void _DPfsctrlEvents_DoOleVerbEventHandler(object sender, _DPfsctrlEvents_DoOleVerbEvent e);
    public delegate void _DPfsctrlEvents_GetObjectDescriptionTextEventHandler(object sender, _DPfsctrlEvents_GetObjectDescriptionTextEvent e);
    public delegate void _DPfsctrlEvents_GetStreamPSVNameEventHandler(object sender, _DPfsctrlEvents_GetStreamPSVNameEvent e);
    public delegate void _DPfsctrlEvents_LoadingWPFFormEventHandler(object sender, _DPfsctrlEvents_LoadingWPFFormEvent e);
    public delegate void _DPfsctrlEvents_OnAddPSVBlockEventHandler(object sender, _DPfsctrlEvents_OnAddPSVBlockEvent e);
    public delegate void _DPfsctrlEvents_OnDeletePSVBlockEventHandler(object sender, _DPfsctrlEvents_OnDeletePSVBlockEvent e);
    public delegate void _DPfsctrlEvents_OnDoubleClickEventHandler(object sender, _DPfsctrlEvents_OnDoubleClickEvent e);
    public delegate void _DPfsctrlEvents_OnDropFilesEventHandler(object sender, _DPfsctrlEvents_OnDropFilesEvent e);
    public delegate void _DPfsctrlEvents_OnEditStreamSummaryFormEventHandler(object sender, _DPfsctrlEvents_OnEditStreamSummaryFormEvent e);
    public delegate void _DPfsctrlEvents_OnGetPSVBlockDescriptionEventHandler(object sender, _DPfsctrlEvents_OnGetPSVBlockDescriptionEvent e);
    public delegate void _DPfsctrlEvents_OnGetPSVBlockErrorLevelEventHandler(object sender, _DPfsctrlEvents_OnGetPSVBlockErrorLevelEvent e);
    public delegate void _DPfsctrlEvents_OnPSVBlockExchangeTypeEventHandler(object sender, _DPfsctrlEvents_OnPSVBlockExchangeTypeEvent e);
    public delegate void _DPfsctrlEvents_OnRequestPSVBlockTypeEventHandler(object sender, _DPfsctrlEvents_OnRequestPSVBlockTypeEvent e);
    public delegate void _DPfsctrlEvents_OnSelectEventHandler(object sender, _DPfsctrlEvents_OnSelectEvent e);
    public delegate void _DPfsctrlEvents_OnZoomChangedEventHandler(object sender, _DPfsctrlEvents_OnZoomChangedEvent e);
    public delegate void _DPfsctrlEvents_PSVAttachedPSVToStreamEventHandler(object sender, _DPfsctrlEvents_PSVAttachedPSVToStreamEvent e);
    public delegate void _DPfsctrlEvents_RenameBlockObjectEventHandler(object sender, _DPfsctrlEvents_RenameBlockObjectEvent e);
    public delegate void _DPfsctrlEvents_UpdateSettingsEventHandler(object sender, _DPfsctrlEvents_UpdateSettingsEvent e);

    /// <summary>The flowsheet drawing control. Settings and modes are kept; nothing is drawn.</summary>
    public partial class AxPfsctrl : System.Windows.Forms.Control
    {
        /// <summary>
        /// Derives from Control rather than from AxHost, the base class of the wrappers that the
        /// ActiveX import tool generates, so no ActiveX control is created or hosted here. These
        /// fields only hold what the matching setters stored.
        /// </summary>
        private bool _locked;
        private bool _psvMode;
        private bool _selectMode = true;
        private short _textColorIndex;
        private float _scale = 1.0f;
        private string _settings;
        private string _fontName;
        private int _fontSize = 10;

        /// <summary>
        /// Nothing here raises these events, so attached handlers never run. In a generated Ax
        /// wrapper they are raised when the ActiveX control fires the matching events.
        /// </summary>
        public event _DPfsctrlEvents_BlockVisibleChangingEventHandler BlockVisibleChanging;
        public event _DPfsctrlEvents_CreateBlockEventHandler CreateBlock;
        public event _DPfsctrlEvents_DeleteBlockObjectEventHandler DeleteBlockObject;
        public event _DPfsctrlEvents_DoOleVerbEventHandler DoOleVerb;
        public event _DPfsctrlEvents_GetObjectDescriptionTextEventHandler GetObjectDescriptionText;
        public event _DPfsctrlEvents_GetStreamPSVNameEventHandler GetStreamPSVName;
        public event _DPfsctrlEvents_LoadingWPFFormEventHandler LoadingWPFForm;
        public event _DPfsctrlEvents_OnAddPSVBlockEventHandler OnAddPSVBlock;
        public event _DPfsctrlEvents_OnDeletePSVBlockEventHandler OnDeletePSVBlock;
        public event _DPfsctrlEvents_OnDoubleClickEventHandler OnDoubleClick;
        public event _DPfsctrlEvents_OnDropFilesEventHandler OnDropFiles;
        public event _DPfsctrlEvents_OnEditStreamSummaryFormEventHandler OnEditStreamSummaryForm;
        public event _DPfsctrlEvents_OnGetPSVBlockDescriptionEventHandler OnGetPSVBlockDescription;
        public event _DPfsctrlEvents_OnGetPSVBlockErrorLevelEventHandler OnGetPSVBlockErrorLevel;
        public event _DPfsctrlEvents_OnPSVBlockExchangeTypeEventHandler OnPSVBlockExchangeType;
        public event _DPfsctrlEvents_OnRequestPSVBlockTypeEventHandler OnRequestPSVBlockType;
        public event _DPfsctrlEvents_OnSelectEventHandler OnSelect;
        public event _DPfsctrlEvents_OnZoomChangedEventHandler OnZoomChanged;
        public event _DPfsctrlEvents_PSVAttachedPSVToStreamEventHandler PSVAttachedPSVToStream;
        public event _DPfsctrlEvents_RenameBlockObjectEventHandler RenameBlockObject;
        public event _DPfsctrlEvents_UpdateSettingsEventHandler UpdateSettings;
        public event EventHandler BeginInsertPSVBlock;
        public event EventHandler FinishInsertPSVBlock;
        public event EventHandler ManageViewChanged;
        public event EventHandler Modified;
        public event EventHandler OnCancelInsertMode;
        public event EventHandler OnCancelLibBarHalfStreamInsertMode;
        public event EventHandler OnFIlePrint;
        public event EventHandler UndoRedoChanged;
        public event EventHandler UpdateFlipRotateStatus;

        /// <summary>The ActiveX object the control wraps; there is none behind the stand-in.</summary>
        public object GetOcx() { return null; }

        /// <summary>
        /// A generated Ax wrapper passes each of these calls to the ActiveX control and throws
        /// AxHost.InvalidActiveXStateException when that control has not been created. Here the
        /// calls never reach a control: the setters store their argument, the getters return what
        /// was stored or a fixed default, and the remaining methods do nothing.
        /// </summary>
        public void LockFlowsheet(bool locked) { _locked = locked; }
        public bool FlowsheetLocked() { return _locked; }
        public void SetPSVMode(bool on) { _psvMode = on; }
        public bool GetPSVMode() { return _psvMode; }
        public void SetSelectMode() { _selectMode = true; }
        public bool GetSelectMode() { return _selectMode; }
        public void SetTextColorIndex(short index) { _textColorIndex = index; }
        public short GetTextColorIndex() { return _textColorIndex; }
        public void SetSettings(string settings) { _settings = settings; }
        public float GetZoomLevel() { return _scale; }

        public void ZoomToScale(float scale) { _scale = scale; }

        public void InvokeMenuItem(int menuId) { }
        public bool CheckMenuItem(int menuId, ref short isChecked) { return false; }
        public void KeyDown(int virtualKey, int repeat, int flags) { }
        public void PfsLButtonDown(int x, int y, int keys) { }
        public void PfsToolbar(bool show) { }
        public void ScrollBigStep(int horizontal, int vertical) { }
        public void VerifyGrid(float resolution, bool snap) { }
        public void OnViewUpdate(long hint, object model) { }
        public void SetRootModel(object model) { }
        public object GetRootModel() { return null; }
        public void SetDocumentPtr(ulong document) { }
        public void SetSymbol(string name, string value) { }
        public void SetBatchMode(bool batch) { }
        public void SetSimulationRunState(bool running) { }
        public bool SaveEmbedded(object data) { return false; }
        public void SaveEmbeddedWPFForms() { }
        public void ClearEmbeddedWPFForms() { }
        public void CloseEmbeddedItems() { }
        public void EmbeddedWPFFormUpdateData() { }
        public void InsertWPFForm(object form, object image, bool showAsIcon, string formKey, string formType, int objectType, int width, int height) { }
        public void LoadWPFForm(object form, object image, int height, int width) { }
        public int FocusWPFFormIfExists(string formKey, int formType) { return 0; }
        public void FitWPFFormToContent(string formKey, int formType) { }
        public void DeleteAXObj(string path, int type) { }
        public void UpdateAXObjPath(string oldPath, string newPath, int type) { }
        public void WPFInsertBirdcage(long birdcage) { }
        public void AddText(string text) { }
        public bool FocusInTextEdit() { return false; }

        public string GetCurrentModel(ref int objectType, ref object model, ref int count) { return null; }
        public bool IsItemSelected() { return false; }
        public bool GetMultipleObjectSelected() { return false; }
        public bool GetMultipleBlockObjectSelected() { return false; }
        public bool GetObjectTypeSelected(int objectType) { return false; }
        public string GetSelectedObjectsPath() { return string.Empty; }
        public void SelectObject(string flowsheet, string name, int objectClass, int select, int ensureVisible) { }
        public void SelectObject2(string name, int type, int select, int ensureVisible) { }
        public void DoActiveSelectedModel() { }
        public void CancelInsertMode() { }
        public void SetStopCursor() { }
        public void ClearStopCursor() { }
        public void SetStopPoint(string blockId, short after) { }
        public void AnimateBlock(string blockId) { }
        public void EnableBlock(string blockId, bool enable) { }
        public void RefreshBlock(string blockId) { }
        public void AutoPositionBlock(string blockId) { }
        public void GetBlockPosition(string blockId, ref float x, ref float y) { }
        public void GetBlockSize(string blockId, ref float left, ref float right, ref float top, ref float bottom) { }
        public void GetViewport(ref float left, ref float right, ref float top, ref float bottom) { }
        public void RedrawStreams(string names, int redraw) { }
        public void RefreshStreamGroups(bool allFlowsheet, string streams) { }
        public void ResetDOFIndicators() { }
        public void UpdateAnnotationsOnFlowSheet() { }
        public void SetObjectDescriptionText(string path, string description) { }
        public void SetRotateRight() { }
        public void SetFLIPX() { }
        public void SetFLIPY() { }

        public void GetSelectedDrawAttributes(ref int lineColor, ref int fillColor, ref int outline, ref int filled, ref int lineType, ref int lineWeight) { }
        public void SetSelectedDrawAttributes(int lineColor, int fillColor, int outline, int filled, int lineType, int lineWeight) { }
        public void GetSelectedStreamAttributes(ref int useDefault, ref int lineColor, ref int lineType, ref int lineWeight) { }
        public void SetSelectedStreamAttributes(int useDefault, int lineColor, int lineType, int lineWeight) { }
        public int GetLineWeightCurIndex() { return 0; }
        public int GetLineTypeCurIndex() { return 0; }
        public int GetColorCurIndex() { return 0; }
        public int GetColorFillCurIndex() { return 0; }
        public int GetLineType() { return 0; }
        public int GetLineWeight() { return 0; }
        public int GetFillColors() { return 0; }
        public int GetLineColor() { return 0; }

        /// <summary>The attribute record of the selection; nothing is ever selected here.</summary>
        public ATVInterfacesVB.ATVProp GetSelectedObjAttributes()
        {
            return new ATVInterfacesVB.ATVProp { AType = (int)ATVInterfacesVB.ApwnDrawResultTypes.adrtNoSelection };
        }
        /// <summary>The fonts installed on the machine, as the drawing lists them (each in an Item element).</summary>
        public string GetFontNameList()
        {
            var names = new System.Collections.Generic.List<string>();
            foreach (var family in System.Drawing.FontFamily.Families)
                names.Add(family.Name);
            return names.Count == 0 ? string.Empty : "<Item>" + string.Join("</Item><Item>", names) + "</Item>";
        }

        /// <summary>The text sizes of the drawing, 1 to 30 points, listed the same way.</summary>
        public string GetFontSizeList()
        {
            var sizes = new string[30];
            for (int i = 0; i < sizes.Length; i++)
                sizes[i] = (i + 1).ToString();
            return "<Item>" + string.Join("</Item><Item>", sizes) + "</Item>";
        }

        public int GetFontSizeCurIndex() { return _fontSize - 1; }
        public string GetFontName() { return _fontName; }
        public bool GetFontBold() { return false; }
        public bool GetFontItalic() { return false; }
        public bool GetFontUnderScore() { return false; }
        public bool GetAlignLeft() { return false; }
        public bool GetAlignCenter() { return false; }
        public bool GetAlignRight() { return false; }
        public void SetFontName(string fontName) { _fontName = fontName; }
        public void SetFontSize(string fontSize) { int.TryParse(fontSize, out _fontSize); }
        public string GetBookmarkList() { return string.Empty; }
        public void RecallBookmark(string name) { }
        public void DeleteBookmark(string name) { }

        public string GetUndoList() { return string.Empty; }
        public string GetRedoList() { return string.Empty; }
        public void SetOneStepUndo() { }
        public void SetOneStepRedo() { }
        public void SetStepsUndo(int index) { }
        public void SetStepsRedo(int index) { }
        public void ClearHistory() { }

        public void SetPSVBlockType(string types) { }
        public void SetPSVBlockDescription(int blockType, string blockName, string description) { }
        public void SetPSVBlockErrorLevelAndMessage(string blockId, int level, string message) { }
        public void SetStreamPSVName(string streamPath, string psvName) { }
        public void SynchronizePSVConnectivity(string streamName, string psvName) { }
        public void DeletePSVBlock(string streamName, string psvName) { }
        public void RenamePSVBlock(string streamName, string oldName, string newName) { }
        public void RestorePSVStreamRoute() { }
    }
}
