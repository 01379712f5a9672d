// Stand-in for the simulation case view-model library (BelneLia.AspenCxs.CxsViewModel).
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using System.Collections.ObjectModel;

namespace BelneLia.AspenCxs.CxsViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Microsoft.Practices.Unity;
    /// <summary>Container look-ups of the view-model library.</summary>
    public static partial class CxvUnityContainerExtensions
    {
        /// <summary>The object the container gives for T, or default(T) where it gives none.</summary>
        public static T TryResolve<T>(Microsoft.Practices.Unity.IUnityContainer container)
        {
            return Microsoft.Practices.Composite.UnityExtensions.UnityContainerHelper.TryResolve<T>(container);
        }
    }

    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class CxsViewModelModule : IModule
    {
        public void Initialize()
        {
        }
    }

    /// <summary>
    /// Base of the form view models: reads and writes case data by path through its data provider,
    /// and raises PropertyChanged. Without an engine the provider keeps what was set.
    /// </summary>
    public partial class CxvViewModel : INotifyPropertyChanged
    {
        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>();
        private CxsDataProvider _resolvedCxsProvider;

        public event PropertyChangedEventHandler PropertyChanged;

        [Dependency]
        public IUnityContainer UnityContainer { get; set; }

        public CxsDataProvider ResolvedCxsProvider
        {
            get { return _resolvedCxsProvider ?? (_resolvedCxsProvider = UnityContainer != null ? UnityContainer.Resolve<CxsDataProvider>() : new CxsDataProvider()); }
            set { _resolvedCxsProvider = value; }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>The form's parameter of this name (the y, x, ... that its data paths name).</summary>
        public void ResolveUpdateParameter(string name, string value)
        {
            _parameters[name] = value;
        }

        public object ExpandDataPathAndGet(string path, string attribute)
        {
            return ResolvedCxsProvider.BatchGet(path, attribute);
        }

        public void ExpandDataPathAndSet(string path, string attribute, object value)
        {
            ResolvedCxsProvider.BatchSet(path, attribute, null, value);
        }

        /// <summary>The action of the case at the path, through the data provider.</summary>
        public CxvActionResult InvokeAction(string path, string action, bool refresh, params object[] args)
        {
            return ResolvedCxsProvider.InvokeAction(path, action, refresh, args);
        }

        /// <summary>Inserts the list entry at the position.</summary>
        public void AddChild(string path, int position)
        {
            InvokeAction(path, "InsertChild", true, position);
        }

        /// <summary>Deletes the list entry at the position.</summary>
        public void DeleteChild(string path, int position)
        {
            InvokeAction(path, "DeleteChild", true, position);
        }

        /// <summary>
        /// Asks for the id of a new child (the case's next free id offered, or taken as it is when
        /// told to add silently), inserts it at the path and updates the display; false when
        /// cancelled or the case refuses it. No object types are known here to be shown.
        /// </summary>
        public bool? ShowAddChildDialog(string path, out string childId, bool addSilently = false, bool showObjectType = false, bool useReverseOrder = false)
        {
            childId = CxsConverter.ValueToString(ResolvedCxsProvider.BatchGet(path, "default_name"));
            if (!addSilently)
                childId = AskChildId("New", childId, path);
            if (childId == null || !InvokeAction(path, "InsertChild", true, childId).Succeeded)
                return false;
            UpdateDisplay();
            return true;
        }

        /// <summary>
        /// The plainest dialog asking for a child's id under the path, the id given offered: OK
        /// refuses an empty id or one of the path's children other than the id offered (on a rename,
        /// the child's own); null when cancelled.
        /// </summary>
        protected string AskChildId(string title, string id, string path)
        {
            var taken = CxsConverter.ValueToStringArray(ResolvedCxsProvider.BatchGet(path, "child_ids")) ?? new string[0];
            var box = new System.Windows.Controls.TextBox { Text = id, Margin = new System.Windows.Thickness(8) };
            var ok = new System.Windows.Controls.Button { Content = "OK", IsDefault = true, Width = 75, Margin = new System.Windows.Thickness(8) };
            var cancel = new System.Windows.Controls.Button { Content = "Cancel", IsCancel = true, Width = 75, Margin = new System.Windows.Thickness(8) };
            var buttons = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, HorizontalAlignment = System.Windows.HorizontalAlignment.Right, Children = { ok, cancel } };
            var window = new System.Windows.Window
            {
                Title = title, Width = 300, SizeToContent = System.Windows.SizeToContent.Height, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                Content = new System.Windows.Controls.StackPanel { Children = { new System.Windows.Controls.TextBlock { Text = "ID:", Margin = new System.Windows.Thickness(8, 8, 8, 0) }, box, buttons } }
            };
            ok.Click += (s, e) =>
            {
                if (box.Text.Length == 0 || !string.Equals(box.Text, id, StringComparison.OrdinalIgnoreCase) && System.Linq.Enumerable.Contains(taken, box.Text, StringComparer.OrdinalIgnoreCase))
                    System.Windows.MessageBox.Show(window, "The ID is empty or already used under " + path + ".", title);
                else
                    window.DialogResult = true;
            };
            window.Loaded += (s, e) => { box.SelectAll(); box.Focus(); };
            return window.ShowDialog() == true ? box.Text : null;
        }

        public string GetProductName()
        {
            return "ValvoTec";
        }

        /// <summary>Asks the views to show the case's values again; the screens' view model publishes it.</summary>
        public virtual void UpdateDisplay(object arg = null)
        {
        }

        public void Run()
        {
        }

        private readonly CxvParameterCollection _localParameters = new CxvParameterCollection();

        /// <summary>The parameters of this view model alone.</summary>
        public CxvParameterCollection LocalParameters
        {
            get { return _localParameters; }
        }

        public object ExpandDataPathAndGet(string path, string attribute, string units, CxvPropertyWatch watch = null)
        {
            return ResolvedCxsProvider.BatchGet(path, attribute, units);
        }

        public void ExpandDataPathAndSet(string path, string attribute, string units, object value)
        {
            ResolvedCxsProvider.BatchSet(path, attribute, units, value);
        }

        /// <summary>The value of a declared property: the value at its data path, each "@name" in it replaced by the parameter of that name.</summary>
        public object GetValue(CxvPropertyDeclaration property)
        {
            string path = property.Property.DataPath;
            foreach (var parameter in _parameters)
                path = path.Replace("@" + parameter.Key + ".", parameter.Value + ".");
            return ExpandDataPathAndGet(path, "value");
        }

        /// <summary>The value at a path of property names of this view model ("Table.Name"); null where a name is not found.</summary>
        public object ResolveViewPropertyPath(string path)
        {
            object current = this;
            foreach (var name in path.Split('.'))
            {
                var property = current == null ? null : current.GetType().GetProperty(name);
                if (property == null)
                    return null;
                current = property.GetValue(current, null);
            }
            return current;
        }

        /// <summary>Asks for the id and type of a new child and inserts it; no object types are known here, so the type is none.</summary>
        public bool? ShowAddChildDialog(string path, out string childId, out string typeId, bool showObjectType, bool useReverseOrder)
        {
            typeId = null;
            return ShowAddChildDialog(path, out childId, false, showObjectType, useReverseOrder);
        }
    }

    /// <summary>The case data the forms read and write: read from and written to its case, which keeps what was set.</summary>
    public partial class CxsDataProvider
    {
        /// <summary>Writes all the requests to the case; false when it has none.</summary>
        public bool BatchSet(CxsBatchRequestData data)
        {
            if (Case == null)
                return false;
            Case.BatchSet(data);
            return true;
        }

        public void BatchSetNoRefresh(CxsBatchRequestData data)
        {
            BatchSet(data);
        }

        public void UpdateDataCache(string path)
        {
        }

        public virtual object BatchGet(string path, string type = "value", string units = null)
        {
            return Case == null ? null : Case.BatchGet(path, type, units);
        }

        public virtual object[] BatchGet(CxsBatchRequestData data)
        {
            return Case == null ? new object[data.Requests.Count] : Case.BatchGet(data);
        }

        public virtual bool BatchSet(string path, string type = "value", string units = null, object value = null)
        {
            if (Case == null)
                return false;
            Case.BatchSet(path, type, units, value);
            return true;
        }

        public CxvActionResult InvokeAction(string path, string action)
        {
            return InvokeAction(path, action, true);
        }

        /// <summary>The case's action; it succeeded where the case answered, and a refusal of the case is its error.</summary>
        public virtual CxvActionResult InvokeAction(string path, string action, bool refresh, params object[] args)
        {
            object result;
            try
            {
                result = Case == null ? null : Case.InvokeAction(path, action, args);
            }
            catch (BelneLia.AspenCxs.CxsException e)
            {
                return new CxvActionResult { Error = e.Message };
            }
            return new CxvActionResult { Succeeded = result != null, Result = result, Value = result };
        }

        /// <summary>The case the provider reads and writes: the one the container holds (the open document's).</summary>
        [Dependency]
        public BelneLia.AspenCxs.CxsCase Case { get; set; }

        /// <summary>Writes a value of the given type to the case; false when it has none.</summary>
        public bool BatchSet(string path, string type, BelneLia.AspenCxs.CxsTypes valueType, object value)
        {
            return BatchSet(path, type, null, value);
        }
    }

    public enum CxvVariableTypeCode { Default, List_manual, NS_REAL_10, Numeric, Parametric }

    /// <summary>How a view model property is bound to case data.</summary>
    public partial class CxvVariableProperty
    {
        public string DataPath { get; set; }

        public CxvVariableTypeCode ExposeAs { get; set; }

        public bool AllowSort { get; set; }
    }

    public partial class CxvPropertyDeclaration
    {
        public string Name { get; private set; }

        public Type OwnerType { get; private set; }

        public CxvVariableProperty Property { get; private set; }

        public static CxvPropertyDeclaration Register(string name, Type ownerType, CxvVariableProperty property)
        {
            return new CxvPropertyDeclaration { Name = name, OwnerType = ownerType, Property = property };
        }
    }

    /// <summary>Watches case paths and tells when their data changes; without an engine nothing changes.</summary>
    public partial class CxvPropertyWatch
    {
        public event EventHandler PropertyDependencyChanged;

        public bool IsEmpty
        {
            get { return true; }
        }

        public void Clear()
        {
        }
    }
    /// <summary>The outcome of an action invoked on a case node.</summary>
    public partial class CxvActionResult
    {
        public bool Succeeded { get; set; }

        public string Error { get; set; }

        public object Value { get; set; }

        /// <summary>What the action returned.</summary>
        /// <summary>What the action handed back.</summary>
        public object Result { get; set; }
    }
    /// <summary>One named parameter of a form.</summary>
    public partial class CxvParameter
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    public partial class CxvParameterCollection : Collection<CxvParameter>
    {
        /// <summary>The parameter of that name, or null.</summary>
        public CxvParameter Find(string name)
        {
            foreach (var parameter in this)
            {
                if (parameter.Name == name)
                    return parameter;
            }
            return null;
        }
    }

    /// <summary>The parameters a form's views share.</summary>
    public partial class CxvSharedParameters
    {
        private readonly CxvParameterCollection _parameters = new CxvParameterCollection();

        public CxvParameterCollection Parameters
        {
            get { return _parameters; }
        }
    }

    /// <summary>Texts of the view models' tooltips.</summary>
    public static partial class CxvCustomTooltipHelper
    {
        /// <summary>The regression type as shown; no localized names here, so the type itself.</summary>
        public static string LocalizeRegressionType(string regressionType)
        {
            return regressionType;
        }
    }

    /// <summary>A command that runs a delegate, when its optional condition allows.</summary>
    public partial class CxvDelegateCommand<T> : System.Windows.Input.ICommand
    {
        private readonly System.Action<T> _execute;
        private readonly System.Func<T, bool> _canExecute;

        public CxvDelegateCommand(System.Action<T> execute, System.Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
                handler(this, System.EventArgs.Empty);
        }
    }
}

namespace BelneLia.AspenCxs.CxsViewModel.ViewData
{
    using System.Collections.ObjectModel;

    /// <summary>A list that a form shows and edits itself, with the prompts and options of the case list it copies.</summary>
    public partial class CxvManualListData
    {
        public bool IsEnabled { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsCalculated { get; set; }

        public bool IsEntered { get; set; }

        public bool CanReorder { get; set; }

        public object OptionPrompts { get; set; }

        public object Options { get; set; }

        public string VariablePrompt { get; set; }

        public ObservableCollection<string> Value { get; set; }
    }

    /// <summary>A list variable of the case; changes between BeginEdit and EndEdit count as one edit.</summary>
    public partial class CxvListVariableData
    {
        private readonly ObservableCollection<string> _value = new ObservableCollection<string>();

        public ObservableCollection<string> Value
        {
            get { return _value; }
        }

        public object OptionPrompts { get; set; }

        public object Options { get; set; }

        public string VariablePrompt { get; set; }

        public bool IsEditing { get; private set; }

        public void BeginEdit()
        {
            IsEditing = true;
        }

        public void EndEdit()
        {
            IsEditing = false;
        }
    }
    public partial class CxvManualVariableData
    {
        public bool IsReadOnly { get; set; }

        public bool IsCalculated { get; set; }

        public bool IsEnabled { get; set; }

        public object Value { get; set; }

        public System.Type ValueType { get; set; }

        public bool IsEntered { get; set; }
    }
}
