/*
 * Models one node of a checkable tree with three-valued selection that flows downward. Setting
 * IsSelected to true or false on a node assigns the same value to each child, and each child does
 * the same for its own children through the same setter. Each change raises PropertyChanged for
 * binding and SubPropertyChanged with the node's FullName and its old and new values, so a
 * listener can follow changes in the subtree.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    ///   Implements the basic INotifyPropertyChanged pattern.
    /// </summary>
    public class StreamGroupTreeNode : INotifyPropertyChanged
    {
        private ObservableCollection<StreamGroupTreeNode> _children = new ObservableCollection<StreamGroupTreeNode>();
        private string _name;
        /// <summary>
        /// Starts unchecked, and null stands for the indeterminate state, which is never copied to
        /// the children.
        /// </summary>
        private bool? _isSelected = false;
        private bool _isUpdatingChildren;
        /// <summary>
        /// While this is true, the setter stores and announces a new value but does not copy it to
        /// the children.
        /// </summary>
        private bool _isUpdatingParent;
        private StreamGroupTreeNode _parent;
        private Visibility _checkBoxVisibility;
        private string _toolTip;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        public bool? IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                // Assigning an equal value does nothing, which also ends the recursion in any
                // subtree that already holds the value.
                if (_isSelected != value)
                {
                    bool? oldValue = _isSelected;
                    _isSelected = value;
                    this.OnPropertyChanged("IsSelected");

                    if (SubPropertyChanged != null)
                    {
                        // Handlers get FullName rather than the node itself, along with the value
                        // captured before the overwrite.
                        SubPropertyChanged?.Invoke(this, new SubPropertyChangedEventArgs(FullName, "IsSelected", oldValue, value));                      
                    }

                    // Example: setting true on a node with two children sets both children true,
                    // and each child repeats this for its own children. Setting null stops here
                    // and leaves the children as they are.
                    if (_isSelected.HasValue && !_isUpdatingParent)
                    {
                        _isUpdatingChildren = true;

                        foreach (StreamGroupTreeNode child in Children)
                        {
                            child.IsSelected = _isSelected;
                        }

                        _isUpdatingChildren = false;
                    }
                }
            }
        }
        public string Path { get; set; }
        public string FullName { get; set; }
        public ObservableCollection<StreamGroupTreeNode> Children => _children;
        public event EventHandler<SubPropertyChangedEventArgs> SubPropertyChanged;

        public StreamGroupTreeNode Parent
        {
            get => _parent;
            set
            {
                _parent = value;
                OnPropertyChanged("Parent");
            }
        }
        public bool IsHierarchy { get; set; }
        public Visibility CheckBoxVisibility
        {
            get => _checkBoxVisibility;
            set
            {
                _checkBoxVisibility = value;
                OnPropertyChanged("CheckBoxVisibility");
            }
        }
        public string ToolTip { get; set; }
        public string GenericType { get; set; }
    }
}
