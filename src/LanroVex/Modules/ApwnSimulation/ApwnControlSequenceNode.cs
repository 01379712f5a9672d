/*
 * Models a tree of simulation sequence steps for display and editing, with each node carrying an
 * icon, label, tooltip, selection and running state. Trees are read from and written to nested
 * Object, Sequence and Children XML elements by the recursive Create and Save methods, and NewRoot
 * wraps an existing collection as an unnamed type-0 root. Stop points are nodes of type 99 that
 * hold the name of the step they guard in _OrignSource. They are inserted next to a named step,
 * removed individually, or removed all at once. Every change raises its own event plus
 * PropertyChanged so bound views can refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using ValvoTec;
using ValvoTec.Images;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.Visualisation.CommonImages;
using Microsoft.Practices.Unity;
namespace LanroVex.Modules.ApwnSimulation
{
    public class ApwnControlSequenceNode : SimualationSequenceNode, INotifyPropertyChanged
    {
        /// <summary>
        /// For a stop point (type 99), holds the Text of the step it was placed beside; Save writes
        /// it as the id instead of _text.
        /// </summary>
        public string _OrignSource;
        /// <summary>
        /// The icon currently shown; it is swapped between _imageNormal and _imageRunning by
        /// Running, and those reference comparisons decide whether a swap happens.
        /// </summary>
        private ImageSource _image;
        private ImageSource _imageNormal;
        private ImageSource _imageRunning;
        private ImageSource _imageStop;
        private string _text;
        /// <summary>
        /// Step kind code: 0 for the root, 99 for a stop point, and other values that Create maps
        /// to an icon and tooltip.
        /// </summary>
        private int _type;
        private string _tooltip;
        private bool _isSelected;
        /// <summary>
        /// Child steps. May be null until the Sequence getter or a loader assigns it, so direct
        /// readers must check for null.
        /// </summary>
        protected ObservableCollection<ApwnControlSequenceNode> _sequence;
        private bool _IsRunning;
        /// <summary>
        /// Shared by all instances and keyed by image file name. A failed load is stored as null,
        /// so later requests for that key return null without retrying.
        /// </summary>
        private static Dictionary<string, ImageSource> _icons = new Dictionary<string, ImageSource>();

        /// <summary>
        /// The root takes the caller's collection reference itself, so steps the caller adds to or
        /// removes from it show up in the tree.
        /// </summary>
        public static ApwnControlSequenceNode NewRoot(ObservableCollection<ApwnControlSequenceNode> sequence)
        {
            ApwnControlSequenceNode apwnControlSequenceNode = new ApwnControlSequenceNode();
            apwnControlSequenceNode._type = 0;
            apwnControlSequenceNode._text = string.Empty;
            apwnControlSequenceNode._sequence = sequence;
            return apwnControlSequenceNode;
        }

        /// <summary>
        /// Builds a pack URI into the assembly that defines ValvoTecWindow, loads the bitmap, and
        /// freezes it when possible so one instance can be shared by every node.
        /// </summary>
        private static ImageSource GetIcon(string key)
        {
            if (ApwnControlSequenceNode._icons.ContainsKey(key))
            {
                return ApwnControlSequenceNode._icons[key];
            }
            string str = "pack://application:,,,/" + typeof(ValvoTecWindow).Assembly.FullName + ";component/Images/";
            ImageSource imageSource = null;
            try
            {
                imageSource = new BitmapImage(new Uri(str + key));
                if (imageSource.CanFreeze)
                {
                    imageSource.Freeze();
                }
            }
            catch (Exception)
            {
                imageSource = null;
            }
            ApwnControlSequenceNode._icons.Add(key, imageSource);
            return imageSource;
        }

        /// <summary>
        /// Every node starts with the generic form icon as both its normal and current image;
        /// Create overrides the normal image for known step types.
        /// </summary>
        public ApwnControlSequenceNode()
        {
            this._imageNormal = ValvoTec.Images.ImageResources.FormNode;
            this._image = this._imageNormal;
            CommonImages commonImages = new CommonImages();
            this._imageRunning = ApwnControlSequenceNode.GetIcon("Running_16.png");
            this._imageStop = ValvoTec.Images.ImageResources.RunStop;
        }

        /// <summary>
        /// Writes one Object element with id and type attributes, then recurses into the children
        /// inside Sequence/Children. Create expects exactly this nesting when reading it back.
        /// </summary>
        public void Save(XmlWriter writer)
        {
            writer.WriteStartElement("Object");
            // Stop points have empty Text, so their id attribute carries the guarded step's name.
            // This lets Create restore _OrignSource.
            if (this._type == 99)
            {
                writer.WriteAttributeString("id", this._OrignSource);
            }
            else
            {
                writer.WriteAttributeString("id", this._text);
            }
            // Invariant culture keeps the type number free of locale-specific formatting.
            writer.WriteAttributeString("type", Convert.ToString(this._type, CultureInfo.InvariantCulture));
            // A node with no children gets no Sequence element at all, which Create treats as an
            // empty child list.
            if (this._sequence != null && this._sequence.Count > 0)
            {
                writer.WriteStartElement("Sequence");
                writer.WriteStartElement("Children");
                foreach (ApwnControlSequenceNode current in this._sequence)
                {
                    current.Save(writer);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads one Object element at the reader's position, together with its whole subtree, and
        /// leaves the reader just past it. It returns null when the current node is not an Object.
        /// The recursive child loop relies on that null to stop when it reaches the closing
        /// Children tag.
        /// </summary>
        protected static ApwnControlSequenceNode Create(XmlReader reader)
        {
            // Comments and whitespace between elements would otherwise be mistaken for a
            // non-Object node and end the child list early.
            while (reader.NodeType == XmlNodeType.Comment || reader.NodeType == XmlNodeType.Whitespace)
            {
                reader.Read();
            }
            if (reader.Name != "Object")
            {
                return null;
            }
            ApwnControlSequenceNode apwnControlSequenceNode = new ApwnControlSequenceNode();
            // A missing type attribute gives a null string, which Convert.ToInt32 turns into 0.
            apwnControlSequenceNode._type = Convert.ToInt32(reader.GetAttribute("type"));
            // Mirrors Save: a type-99 id names the guarded step, and any other id is the node's
            // own Text.
            if (apwnControlSequenceNode._type != 99)
            {
                apwnControlSequenceNode._text = reader.GetAttribute("id");
            }
            else
            {
                apwnControlSequenceNode._OrignSource = reader.GetAttribute("id");
            }
            switch (apwnControlSequenceNode._type)
            {
                case 1:
                    // Type 1 splits on a leading "$": such ids get the connection icon and
                    // tooltip, and all others are shown as unit operations.
                    if (apwnControlSequenceNode._text.StartsWith("$"))
                    {
                        apwnControlSequenceNode._imageNormal = ApwnControlSequenceNode.GetIcon("EOConfigConnections16.ico");
                        apwnControlSequenceNode._tooltip = ApwnResources.SequenceNode_Connection;
                    }
                    else
                    {
                        apwnControlSequenceNode._imageNormal = ApwnControlSequenceNode.GetIcon("HomeNavigateUnitOperations16.ico");
                        apwnControlSequenceNode._tooltip = ApwnResources.SequenceNode_UnitOperation;
                    }
                    break;
                case 2:
                    apwnControlSequenceNode._imageNormal = ApwnControlSequenceNode.GetIcon("Convergence16.ico");
                    apwnControlSequenceNode._tooltip = ApwnResources.SequenceNode_Convergence;
                    break;
                // Types 3, 4 and 6, and any code not listed here, keep the constructor's form icon
                // and have no tooltip.
                case 3:
                case 4:
                    break;
                case 5:
                    apwnControlSequenceNode._imageNormal = ApwnControlSequenceNode.GetIcon("HomeAnalysisSensitivity216.ico");
                    apwnControlSequenceNode._tooltip = ApwnResources.SequenceNode_Sensitivity;
                    break;
                case 6:
                    break;
                case 7:
                    apwnControlSequenceNode._imageNormal = ApwnControlSequenceNode.GetIcon("Transfer16.ico");
                    apwnControlSequenceNode._tooltip = ApwnResources.SequenceNode_Transfer;
                    break;
                case 8:
                    apwnControlSequenceNode._imageNormal = ApwnControlSequenceNode.GetIcon("Calculate16.ico");
                    apwnControlSequenceNode._tooltip = ApwnResources.SequenceNode_Calculator;
                    break;
                case 9:
                    apwnControlSequenceNode._imageNormal = ApwnControlSequenceNode.GetIcon("HomeNavigateProcessUtilities16.ico");
                    apwnControlSequenceNode._tooltip = ApwnResources.SequenceNode_Utility;
                    break;
                case 10:
                    apwnControlSequenceNode._imageNormal = ApwnControlSequenceNode.GetIcon("EOConfigConnections16.ico");
                    apwnControlSequenceNode._tooltip = ApwnResources.SequenceNode_Connection;
                    break;
                case 11:
                    apwnControlSequenceNode._imageNormal = ApwnControlSequenceNode.GetIcon("Balance16.ico");
                    apwnControlSequenceNode._tooltip = ApwnResources.SequenceNode_Balance;
                    break;
                case 12:
                    apwnControlSequenceNode._imageNormal = ApwnControlSequenceNode.GetIcon("HomeAnalysisPressureRelief16.ico");
                    apwnControlSequenceNode._tooltip = ApwnResources.SequenceNode_PressureRelief;
                    break;
                case 13:
                    apwnControlSequenceNode._imageNormal = ApwnControlSequenceNode.GetIcon("HomeAnalysisDataFitting16.ico");
                    apwnControlSequenceNode._tooltip = ApwnResources.SequenceNode_Regression;
                    break;
                case 14:
                    apwnControlSequenceNode._imageNormal = ApwnControlSequenceNode.GetIcon("EOReportMeasurements16.ico");
                    apwnControlSequenceNode._tooltip = ApwnResources.SequenceNode_Measurement;
                    break;
                case 99:
                    apwnControlSequenceNode._imageNormal = ValvoTec.Images.ImageResources.RunStop;
                    apwnControlSequenceNode._tooltip = ApwnResources.SequenceNode_StopPoint;
                    break;
            }
            // The current image is set only after the switch so that it matches whichever normal
            // image was chosen.
            apwnControlSequenceNode._image = apwnControlSequenceNode._imageNormal;
            ObservableCollection<ApwnControlSequenceNode> observableCollection = new ObservableCollection<ApwnControlSequenceNode>();
            // A self-closing Object has no content; only the Read at the else branch is needed to
            // move past it.
            if (!reader.IsEmptyElement)
            {
                reader.ReadStartElement("Object");
                while (reader.NodeType == XmlNodeType.Comment || reader.NodeType == XmlNodeType.Whitespace)
                {
                    reader.Read();
                }
                // An Object that contains only whitespace or comments reaches its end tag here and
                // gets no children.
                if (reader.NodeType != XmlNodeType.EndElement)
                {
                    // A self-closing Sequence element is skipped with one Read.
                    if (reader.IsEmptyElement)
                    {
                        reader.Read();
                    }
                    else
                    {
                        reader.ReadStartElement("Sequence");
                        // An empty Children element is likewise skipped, so the Sequence end tag
                        // comes next.
                        if (reader.IsEmptyElement)
                        {
                            reader.Read();
                        }
                        else
                        {
                            reader.ReadStartElement("Children");
                            // Each call consumes one child Object. The loop ends when Create sees
                            // a node that is not an Object, which is normally the Children end
                            // tag.
                            for (ApwnControlSequenceNode apwnControlSequenceNode2 = ApwnControlSequenceNode.Create(reader); apwnControlSequenceNode2 != null; apwnControlSequenceNode2 = ApwnControlSequenceNode.Create(reader))
                            {
                                observableCollection.Add(apwnControlSequenceNode2);
                            }
                            reader.ReadEndElement();
                        }
                        reader.ReadEndElement();
                    }
                }
                reader.ReadEndElement();
            }
            else
            {
                reader.Read();
            }
            // Loaded nodes always get a non-null collection, even when it is empty.
            apwnControlSequenceNode._sequence = observableCollection;
            return apwnControlSequenceNode;
        }

        /// <summary>
        /// Depth-first, pre-order search by Text, checking this node before its children in
        /// collection order. Returns the first match or null. For example, searching "B" in
        /// Root[A[B], B] returns the nested B under A.
        /// </summary>
        protected ApwnControlSequenceNode Find(string nodeId)
        {
            ApwnControlSequenceNode apwnControlSequenceNode = null;
            if (this.Text == nodeId)
            {
                return this;
            }
            // Going through the Sequence getter gives every visited leaf an empty collection as a
            // side effect.
            foreach (ApwnControlSequenceNode current in this.Sequence)
            {
                apwnControlSequenceNode = current.Find(nodeId);
                if (apwnControlSequenceNode != null)
                {
                    return apwnControlSequenceNode;
                }
            }
            return apwnControlSequenceNode;
        }

        public override ImageSource Image
        {
            get
            {
                return this._image;
            }
        }
        public event EventHandler ImageChanged;
        protected virtual void OnImageChanged()
        {
            if (this.ImageChanged != null)
            {
                this.ImageChanged(this, EventArgs.Empty);
            }
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("Image"));
            }
        }
        /// <summary>
        /// Switches between normal and running icons only when the current image is in the expected
        /// state, so repeated calls with the same flag do nothing. A node showing any other image
        /// is left unchanged, and so is its IsRunning flag.
        /// </summary>
        public void Running(bool bRun)
        {
            if (bRun && this._image == this._imageNormal)
            {
                this._image = this._imageRunning;
                this.OnImageChanged();
                // IsRunning is updated after the Image notification, so listeners see the new icon
                // first.
                this.IsRunning = true;
                return;
            }
            if (!bRun && this._image == this._imageRunning)
            {
                this._image = this._imageNormal;
                this.OnImageChanged();
                this.IsRunning = false;
            }
        }
        public override string Text
        {
            get
            {
                return this._text;
            }
        }
        /// <summary>
        /// Raises TextChanged and PropertyChanged only when the value actually differs.
        /// </summary>
        public void UpdateText(string value)
        {
            if (value != this._text)
            {
                this._text = value;
                this.OnTextChanged();
            }
        }
        public event EventHandler TextChanged;
        protected virtual void OnTextChanged()
        {
            if (this.TextChanged != null)
            {
                this.TextChanged(this, EventArgs.Empty);
            }
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("Text"));
            }
        }
        public int NodeType
        {
            get
            {
                return this._type;
            }
        }
        /// <summary>
        /// Changing the type does not reselect the icon or tooltip; those are set only by Create.
        /// </summary>
        public void UpdateNodeType(int value)
        {
            if (value != this._type)
            {
                this._type = value;
                this.OnNodeTypeChanged();
            }
        }
        public event EventHandler NodeTypeChanged;
        protected virtual void OnNodeTypeChanged()
        {
            if (this.NodeTypeChanged != null)
            {
                this.NodeTypeChanged(this, EventArgs.Empty);
            }
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("NodeType"));
            }
        }
        public override string Tooltip
        {
            get
            {
                return this._tooltip;
            }
        }
        /// <summary>
        /// Same change-only notification pattern as UpdateText.
        /// </summary>
        public void UpdateTooltip(string value)
        {
            if (value != this._tooltip)
            {
                this._tooltip = value;
                this.OnTooltipChanged();
            }
        }
        public event EventHandler TooltipChanged;
        protected virtual void OnTooltipChanged()
        {
            if (this.TooltipChanged != null)
            {
                this.TooltipChanged(this, EventArgs.Empty);
            }
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("Tooltip"));
            }
        }
        /// <summary>
        /// The setter ignores assignments of the current value, so no event fires for them.
        /// </summary>
        public override bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            set
            {
                if (value != this._isSelected)
                {
                    this._isSelected = value;
                    this.OnIsSelectedChanged();
                }
            }
        }
        public event EventHandler IsSelectedChanged;
        protected virtual void OnIsSelectedChanged()
        {
            if (this.IsSelectedChanged != null)
            {
                this.IsSelectedChanged(this, EventArgs.Empty);
            }
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }
        /// <summary>
        /// Always reports expanded, so views show every level of the sequence.
        /// </summary>
        public override bool IsExpanded
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// The getter lazily creates an empty collection so callers never get null, but that
        /// collection is assigned without raising SequenceChanged.
        /// </summary>
        public ObservableCollection<ApwnControlSequenceNode> Sequence
        {
            get
            {
                if (this._sequence == null)
                {
                    this._sequence = new ObservableCollection<ApwnControlSequenceNode>();
                }
                return this._sequence;
            }
            // A change is raised only when a different collection instance is assigned; edits
            // inside the collection come through its own CollectionChanged.
            protected set
            {
                if (this._sequence != value)
                {
                    this._sequence = value;
                    this.OnSequenceChanged();
                }
            }
        }
        public event EventHandler SequenceChanged;
        protected void OnSequenceChanged()
        {
            if (this.SequenceChanged != null)
            {
                this.SequenceChanged(this, EventArgs.Empty);
            }
            this.OnPropertyChanged("Sequence");
        }
        /// <summary>
        /// Searches the whole tree under this node, with the root's own collection passed by
        /// reference.
        /// </summary>
        public void AddStopPoint(string Name, int After)
        {
            this.AddStopPoint(ref this._sequence, Name, After);
        }

        /// <summary>
        /// Finds the first step whose _text equals Name and places a new stop point beside it. When
        /// After is 0 the stop point goes before the step. Otherwise it goes as the step's first
        /// child if the step has children, or right after the step if it has none. No insert
        /// happens if a stop point already occupies that spot. Steps that do not match are searched
        /// recursively, and the loop then moves on to later siblings.
        /// </summary>
        private void AddStopPoint(ref ObservableCollection<ApwnControlSequenceNode> sequence, string Name, int After)
        {
            int num = 0;
            foreach (ApwnControlSequenceNode current in sequence)
            {
                if (current._text == Name)
                {
                    if (After == 0)
                    {
                        // Example: in [A, B, C] with Name "B" and After 0, num is 1 and
                        // sequence[0] is A, so the stop point is inserted at index 1, giving [A,
                        // S, B, C].
                        if (num > 0)
                        {
                            if (sequence[num - 1].NodeType == 99)
                            {
                                // A stop point already stands before the step, so the search ends
                                // without adding a second one.
                                break;
                            }
                            // The stop point has empty Text and the stop icon as its current
                            // image. Its normal image stays the constructor's form icon, so
                            // Running never swaps it.
                            ApwnControlSequenceNode item = new ApwnControlSequenceNode
                            {
                                _text = "",
                                _image = this._imageStop,
                                _type = 99,
                                _tooltip = "Stop Point"
                            };
                            item._OrignSource = Name;
                            // Returning right after the insert keeps the foreach from resuming
                            // over a collection that was just modified.
                            sequence.Insert(num, item);
                            // The change is raised on the node that started the search, even when
                            // the insert happened in a nested collection.
                            this.OnSequenceChanged();
                            return;
                        }
                        else
                        {
                            // The step is first in its list, so there is nothing to check before
                            // it, and the stop point goes at index 0.
                            ApwnControlSequenceNode item2 = new ApwnControlSequenceNode
                            {
                                _text = "",
                                _image = this._imageStop,
                                _type = 99,
                                _tooltip = "Stop Point"
                            };
                            item2._OrignSource = Name;
                            sequence.Insert(num, item2);
                            this.OnSequenceChanged();
                            return;
                        }
                    }
                    else
                    {
                        // A step with children gets the stop point as its first child, so it stops
                        // before the children run.
                        if (current.Sequence != null && current.Sequence.Count > 0)
                        {
                            if (current.Sequence[0].NodeType == 99)
                            {
                                break;
                            }
                            ApwnControlSequenceNode item3 = new ApwnControlSequenceNode
                            {
                                _text = "",
                                _image = this._imageStop,
                                _type = 99,
                                _tooltip = "Stop Point"
                            };
                            item3._OrignSource = Name;
                            current.Sequence.Insert(0, item3);
                            this.OnSequenceChanged();
                            return;
                        }
                        else
                        {
                            // Example: in [A, B, C] with Name "B" and After 1, B has no children
                            // and is not last, so the stop point goes at index 2, giving [A, B, S,
                            // C]. If the step is last, it is appended instead.
                            if (num < sequence.Count - 1)
                            {
                                if (sequence[num + 1].NodeType == 99)
                                {
                                    break;
                                }
                                ApwnControlSequenceNode item4 = new ApwnControlSequenceNode
                                {
                                    _text = "",
                                    _image = this._imageStop,
                                    _type = 99,
                                    _tooltip = "Stop Point"
                                };
                                item4._OrignSource = Name;
                                sequence.Insert(num + 1, item4);
                                this.OnSequenceChanged();
                                return;
                            }
                            else
                            {
                                ApwnControlSequenceNode item5 = new ApwnControlSequenceNode
                                {
                                    _text = "",
                                    _image = this._imageStop,
                                    _type = 99,
                                    _tooltip = "Stop Point"
                                };
                                item5._OrignSource = Name;
                                sequence.Add(item5);
                                this.OnSequenceChanged();
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Only non-matching steps are searched deeper, so steps nested under a
                    // matching step are not examined.
                    if (current._sequence != null && current._sequence.Count > 0)
                    {
                        this.AddStopPoint(ref current._sequence, Name, After);
                    }
                }
                num++;
            }
        }

        /// <summary>
        /// Does nothing for a root without children. Otherwise it clears stop points at every depth
        /// and raises one SequenceChanged at the end.
        /// </summary>
        public void RemoveAllStoppoints()
        {
            if (this._sequence == null || this._sequence.Count == 0)
            {
                return;
            }
            this.RemoveStopPointInChildren(this._sequence);
            this.OnSequenceChanged();
        }

        private void RemoveStopPointInChildren(ObservableCollection<ApwnControlSequenceNode> children)
        {
            // Iterating from the last index down means each removal shifts only entries that have
            // already been visited.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                ApwnControlSequenceNode apwnControlSequenceNode = children[i];
                // A node with children is recursed into and never removed itself; only childless
                // nodes of type 99 are removed.
                if (apwnControlSequenceNode.Sequence != null && apwnControlSequenceNode.Sequence.Count > 0)
                {
                    this.RemoveStopPointInChildren(apwnControlSequenceNode.Sequence);
                }
                else
                {
                    if (apwnControlSequenceNode.NodeType == 99)
                    {
                        children.Remove(apwnControlSequenceNode);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the stop point that AddStopPoint would have placed for the same Name and After,
        /// searching the whole tree.
        /// </summary>
        public void DelStopPoint(string Name, int After)
        {
            this.DelStopPoint(ref this._sequence, Name, After);
        }

        /// <summary>
        /// Uses the same matching and placement rules as the private AddStopPoint, but removes
        /// instead of inserting. It stops at the first matching step when the expected position
        /// does not hold a type-99 node.
        /// </summary>
        private void DelStopPoint(ref ObservableCollection<ApwnControlSequenceNode> sequence, string Name, int After)
        {
            int num = 0;
            foreach (ApwnControlSequenceNode current in sequence)
            {
                if (current._text == Name)
                {
                    if (After == 0)
                    {
                        // Example: in [A, S, B] with Name "B" and After 0, num is 2 and
                        // sequence[1] is a stop point, so index 1 is removed, giving [A, B].
                        if (num <= 0 || sequence[num - 1].NodeType != 99)
                        {
                            break;
                        }
                        sequence.RemoveAt(num - 1);
                        this.OnSequenceChanged();
                        return;
                    }
                    else
                    {
                        // For a step with children, only its first child is checked, matching
                        // where AddStopPoint put the stop point.
                        if (current.Sequence != null && current.Sequence.Count > 0)
                        {
                            if (current.Sequence[0].NodeType != 99)
                            {
                                break;
                            }
                            current.Sequence.RemoveAt(0);
                            this.OnSequenceChanged();
                            return;
                        }
                        else
                        {
                            // For a childless step, the stop point must be the entry directly
                            // after it; a last step has none to remove.
                            if (num >= sequence.Count - 1 || sequence[num + 1].NodeType != 99)
                            {
                                break;
                            }
                            sequence.RemoveAt(num + 1);
                            this.OnSequenceChanged();
                            return;
                        }
                    }
                }
                else
                {
                    // As in AddStopPoint, recursion covers only non-matching steps, and the loop
                    // continues to later siblings afterwards.
                    if (current._sequence != null && current._sequence.Count > 0)
                    {
                        this.DelStopPoint(ref current._sequence, Name, After);
                    }
                }
                num++;
            }
        }
        public void ClearStopPoint()
        {
        }
        /// <summary>
        /// Set by Running. The setter raises only PropertyChanged and only on a real change.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return this._IsRunning;
            }
            set
            {
                if (value != this._IsRunning)
                {
                    this._IsRunning = value;
                    this.OnPropertyChanged("IsRunning");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Shared by the setters that have no dedicated event, such as IsRunning and Sequence.
        /// </summary>
        protected virtual void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
