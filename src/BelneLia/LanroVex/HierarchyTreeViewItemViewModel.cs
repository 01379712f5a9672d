using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Windows.Media;
using BelneLia.LanroVex.Localization;
using ValvoTec.Images;
using LanroVex.Modules.ApwnBrowser;

namespace BelneLia.LanroVex
{
    /// <summary>
    /// ViewModel class for hierarchical TreeView item
    /// </summary>
    public class HierarchyTreeViewItemViewModel : INotifyPropertyChanged
    {
        private string m_strName;
        private string m_strDisplayName;
        private string m_strHierarchyScope;
        private bool m_bIsExpanded;
        private bool m_bIsSelected;
        private ObservableCollection<HierarchyTreeViewItemViewModel> m_Children = new ObservableCollection<HierarchyTreeViewItemViewModel>();

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string strPropertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
            }
        }

        public HierarchyTreeViewItemViewModel(string strName, FindObjectDialogContextMenu contextMenu, HierarchyTreeViewItemViewModel tvmParent = null)
        {
            m_strName = strName;
            this.Parent = tvmParent;

            m_strHierarchyScope = strName;
            this.FODContextMenu = contextMenu;

            if (this.Parent != null)
            {
                // The scope is the parent's scope plus "." plus this name, so the parent's scope
                // must be set before the child is built. For example, "Plant.Setup" and
                // "Stream-Groups" give "Plant.Setup.Stream-Groups".
                m_strHierarchyScope = Parent.HierarchyScope + "." + m_strName;
            }

            switch (m_strName)
            {
                case "Plant":
                    m_strDisplayName = ApwnResources.MMMeasur_Result_Result_MMFLabel4;
                    break;
                case "Operating Steps":
                    m_strDisplayName = ApwnResources.FindObject_OperatingSteps;
                    break;
                case "Variable-Groups":
                    m_strDisplayName = ApwnResources.BrowserVarGroups;
                    break;
                default:
                    string strDisplayName = string.Empty;
                    // IgnoreCase belongs to the shared resource manager, so the caller's value is
                    // saved here and put back once the lookup is done.
                    bool ignoreCase = ApwnResources.ResourceManager.IgnoreCase;
                    ApwnResources.ResourceManager.IgnoreCase = true;
                    try
                    {
                        // Spaces and hyphens are removed before the "Browser" prefix is added, so
                        // "Stream-Groups" looks up "BrowserStreamGroups".
                        strDisplayName = ApwnResources.ResourceManager.GetString("Browser" + m_strName.Replace(" ", "").Replace("-", ""));
                    }
                    catch 
                    {
                        // do nothing
                    }
                    // Every exception from the lookup is caught above, so this restore always
                    // runs.
                    ApwnResources.ResourceManager.IgnoreCase = ignoreCase;
                    // A missing or empty resource falls back to the unlocalized name, so
                    // DisplayName is never left unset.
                    if (! string.IsNullOrEmpty (strDisplayName ))
                    {
                        this.m_strDisplayName = strDisplayName;
                    }
                    else
                    {
                        this.m_strDisplayName = m_strName;
                    }
                    break;
            }

			// This runs after the switch, so children of the stream groups node always take the
			// stream group text. The scope match ignores case.
			if (string.Equals(tvmParent?.HierarchyScope, "Plant.Setup.Stream-Groups", StringComparison.InvariantCultureIgnoreCase))
			{
				m_strDisplayName = SetupStreamGroupNode.GetStreamGroupResourceText(strName);
			}
        }


        /// <summary>
        /// Returns display name of the tree item
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this.m_strDisplayName;
            }
            // The new value is not announced, so any binding keeps showing the old text until it
            // reads the property again.
            set
            {
                this.m_strDisplayName = value;
                // Do not call OnPropertyChanged("DisplayName");
                // Changing DisplayName to values other than tool tip may cause item mismatch in nested levels
                // because the need of identifying items by DisplayName values
            }
        }

        /// <summary>
        /// Returns original, unlocalized name of the tree item
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_strName;
            }
            set
            {
                this.m_strName = value;
                // Do not call OnPropertyChanged("Name"); 
                // Changing the Name may cause item mismatch in nested levels
                // because the need of identifying items by name values
            }
        }

        /// <summary>
        /// Returns image for the tree item base on the item type and state            
        /// </summary>
        public ImageSource ItemImage
        {
            get
            {
                // Only containers get a folder image. The open or closed image follows IsExpanded,
                // which raises the ItemImage change.
                if (IsLeafNode)
                {
                    return null;
                }
                else if (IsExpanded)
                {
                    return ImageResources.FolderOpen;
                }
                else
                {
                    return ImageResources.FolderClosed;
                }
            }
        }

        public FindObjectDialogContextMenu FODContextMenu { get; set; }

        public string HierarchyScope
        {
            get
            {
                return m_strHierarchyScope;
            }

            // The scope is only assigned in the constructor, so a later change to Name or Parent
            // does not update it.
            private set
            {
                // Leave it empty here    
            }
        }

        /// <summary>
        /// Tree item expand state
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return m_bIsExpanded;
            }
            set
            {
                // Setting the same value raises nothing. This also ends the upward walk at the
                // first ancestor that is already expanded.
                if (value != m_bIsExpanded)
                {
                    m_bIsExpanded = value;
                    OnPropertyChanged("IsExpanded");
                    OnPropertyChanged("ItemImage");

                    // expand all the way up to the root.
                    if (m_bIsExpanded && Parent != null)
                    {
                        Parent.IsExpanded = true;
                    }
                }
            }
        }

        /// <summary>
        /// Tree item selected state.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_bIsSelected;
            }
            set
            {
                if (value != m_bIsSelected)
                {
                    m_bIsSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Parent tree item
        /// </summary>
        public HierarchyTreeViewItemViewModel Parent { get; set; }

        /// <summary>
        /// List of children tree items
        /// </summary>
        public ObservableCollection<HierarchyTreeViewItemViewModel> Children
        {
            get
            {
               return m_Children;
            }
            set
            {
                m_Children = value;
            }
        }


        /// <summary>
        /// Returns if this tree item is a leaf node (object) or not (container such as "Streams" or "Blocks")
        /// </summary>
        public bool IsLeafNode
        {
            get
            {
                return this.Children.Count == 0;
            }
        }
    }
}
