/*
 * Shows one prompt string and remembers which element supplied it. The constructor subscribes the
 * same display and clear handlers on the event aggregator of both the given container and its
 * parent, so prompts raised at either level reach this view. A display replaces both the text and
 * the owner, and unloading forgets the owner.
 */
using System.Windows;
using System.Windows.Controls;

using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace ValvoTec.Modules.ApwnApplication
{
	/// <summary>
	///   Interaction logic for PromptView.xaml
	/// </summary>
	public partial class PromptView : ApwnDocumentControl
	{
		public PromptView(IUnityContainer container) : base()
		{
			UnityContainer = container;
			var eventAggregator = container.Resolve<IEventAggregator>();
			eventAggregator.GetEvent<DisplayPromptEvent>().Subscribe(OnDisplayPrompt);
			eventAggregator.GetEvent<ClearPromptEvent>().Subscribe(OnClearPrompt);

			// Assumes the container has a parent container to resolve from.
			var parentContainer = container.Parent;
			var parentAggregator = parentContainer.Resolve<IEventAggregator>();
			parentAggregator.GetEvent<DisplayPromptEvent>().Subscribe(OnDisplayPrompt);
			parentAggregator.GetEvent<ClearPromptEvent>().Subscribe(OnClearPrompt);

			Unloaded  += PromptView_Unloaded;

			InitializeComponent();
		}

		public static PromptView CreateScreen(IUnityContainer container, object screenSubject, object screenState)
		{
			return container.Resolve<PromptView>();
		}

		void PromptView_Unloaded(object sender, RoutedEventArgs e)
		{
			_owner = null;
		}

		private void OnDisplayPrompt(DisplayPromptEventArgs args)
		{
			Prompt = args.Prompt;
			_owner = args.owner;
		}

		private void OnClearPrompt(ClearPromptEventArgs args)
		{
			// Clears when the owners are the same (both null included) or when the clearing owner
			// contains the stored one.
			if (_owner == args.owner ||
			    _owner != null && args.owner != null && args.owner.IsAncestorOf(_owner))
			{
				Prompt = null;
				_owner = null;
			}
		}

		public string Prompt
		{
			get { return textPrompt.Text; }
			set { textPrompt.Text = value; }
		}

		private FrameworkElement _owner;
	}
}
