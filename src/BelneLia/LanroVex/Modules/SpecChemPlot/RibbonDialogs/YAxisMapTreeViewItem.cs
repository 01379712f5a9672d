/*
 * A tree node whose header, selection flag, folder flag and free tag are WPF dependency
 * properties, so bound views see changes. Child nodes sit in an observable collection, and a
 * recursive search finds the selected node in a subtree.
 */
using System.Collections.ObjectModel;
using System.Windows;


namespace BelneLia.LanroVex.Modules.SpecChemPlot.RibbonDialogs
{
	public class YAxisMapTreeViewItem : DependencyObject
	{
		/// <summary>
		/// These are registered without metadata, so Header and Tag default to null and the two
		/// flags to false.
		/// </summary>
		public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(YAxisMapTreeViewItem));
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(YAxisMapTreeViewItem));
		public static readonly DependencyProperty IsFolderNodeProperty = DependencyProperty.Register("IsFolderNode", typeof(bool), typeof(YAxisMapTreeViewItem));
		public static readonly DependencyProperty TagProperty = DependencyProperty.Register("Tag", typeof(object), typeof(YAxisMapTreeViewItem));

		/// <summary>
		/// This is readonly with no setter, so callers edit children in place and bindings keep one
		/// collection.
		/// </summary>
		private readonly ObservableCollection<YAxisMapTreeViewItem> _children = new ObservableCollection<YAxisMapTreeViewItem>();

		public string Header
		{
			get
			{
				return (string)this.GetValue(HeaderProperty);
			}
			set
			{
				this.SetValue(HeaderProperty, value);
			}
		}

		public bool IsSelected
		{
			get
			{
				return (bool)this.GetValue(IsSelectedProperty);
			}
			set
			{
				this.SetValue(IsSelectedProperty, value);
			}
		}

		public bool IsFolderNode
		{
			get
			{
				return (bool)this.GetValue(IsFolderNodeProperty);
			}
			set
			{
				this.SetValue(IsFolderNodeProperty, value);
			}
		}

		public object Tag
		{
			get
			{
				return this.GetValue(TagProperty);
			}
			set
			{
				this.SetValue(TagProperty, value);
			}
		}

		public ObservableCollection<YAxisMapTreeViewItem> Children
		{
			get { return _children; }
		}

		/// <summary>
		/// This is a depth-first search in which the node itself beats its descendants and earlier
		/// children beat later ones. It returns null if nothing is selected and is recomputed on
		/// each read, with no change notification.
		/// </summary>
		public YAxisMapTreeViewItem SelectedTreeViewItem
		{
			get
			{
				if (this.IsSelected)
				{
					return this;
				}

				foreach (YAxisMapTreeViewItem child in this.Children)
				{
					YAxisMapTreeViewItem item = child.SelectedTreeViewItem;
					if (item != null)
					{
						return item;
					}
				}

				return null;
			}
		}
	}
}
