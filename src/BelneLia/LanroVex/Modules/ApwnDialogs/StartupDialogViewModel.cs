/*
 * Loads four start page news settings from the CxsCase in the Unity container, exposes them for
 * binding in a settings dialog, and writes back only the edited ones in SaveValues. Setters store
 * the value and set the shared Changed flag, which SaveValues checks first and clears after
 * writing. After saving it publishes StartupDialogParametersChangedEvent so other parts can react
 * to the new settings.
 */
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMControls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Modules.TormedorDialogs;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public class StartupDialogViewModel : MMViewModel, optionChildViewModel
    {
        bool m_changed = false;
      
        StringOption m_newsFeedTabName = new StringOption(null);
        StringOption m_startPageNewsChannel = new StringOption(null);
        IntegerOption m_downloadEvery = new IntegerOption(0);
        IntegerOption m_downloadMinutes = new IntegerOption(0);

        public StartupDialogViewModel(IUnityContainer container)
            : base()
        {
            this.UnityContainer = container;
            CxsCase cxsCase = UnityContainer.Resolve<CxsCase>();
           
            // The values are cast directly, so each setting must hold a string or an int as
            // expected here.
            m_newsFeedTabName.value = (string)cxsCase.BatchGet("Top.appModelV8.Settings.myrssnewsalias", "value");
            m_startPageNewsChannel.value = (string)cxsCase.BatchGet("Top.appModelV8.Settings.mynewsurl", "value");
            // UserSpecRSSRefRate backs DOWNLOADEVERY, and RSSRefeshRate backs DOWNLOADMINUTES.
            m_downloadEvery.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.UserSpecRSSRefRate", "value");
            m_downloadMinutes.value = (int)cxsCase.BatchGet("Top.appModelV8.Settings.RSSRefeshRate", "value");

            // Resets the flag after loading; assigning false raises no notification.
            Changed = false;
        }

        public bool IsAspenProperties
        {
            get
            {
                return Infrastructure.SystemEnvironment.IsAspenProperties;
            }
        }

        public bool IsLanroVex
        {
            get
            {
                // Always the opposite of IsAspenProperties, so the view can show one set of
                // controls or the other.
                return !(Infrastructure.SystemEnvironment.IsAspenProperties);
            }
        }

        public string NEWSFEEDTABNAME
        {
            get { return m_newsFeedTabName.value; }
            set
            {
                m_newsFeedTabName.SetValue(value,true);
                Changed = true;
            }
        }

        public string STARTPAGENEWSCHANNEL
        {
            get { return m_startPageNewsChannel.value; }
            set
            {
                m_startPageNewsChannel.SetValue(value,true);
                Changed = true;
            }
        }

        public int DOWNLOADEVERY
        {
            get { return m_downloadEvery.value; }
            set
            {
                m_downloadEvery.SetValue(value,true);
                // Announces its own change so the view re-reads this value after an edit.
                OnPropertyChanged("DOWNLOADEVERY");
                Changed = true;
            }
        }

        public int DOWNLOADMINUTES
        {
            get { return m_downloadMinutes.value; }
            set
            {
                m_downloadMinutes.SetValue(value,true);
                Changed = true;
            }
        }


        public bool Changed
        {
            get { return m_changed; }
            set
            {
                m_changed = value;
                // Only a change to true is announced to the view.
                if (m_changed)
                {
                    OnPropertyChanged("Changed");
                }
            }
        }

        public string HelpFile
        {
            get{ return "userguide1.chm";}
        }
        
        public void SaveValues()
        {
            if (!Changed)
                return;

            CxsCase cxsCase = UnityContainer.Resolve<CxsCase>();            
            if (m_newsFeedTabName.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.myrssnewsalias", "value", m_newsFeedTabName.GetValue());
            }
            if (m_startPageNewsChannel.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.mynewsurl", "value", m_startPageNewsChannel.GetValue());
            }
            if (m_downloadEvery.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.UserSpecRSSRefRate", "value", m_downloadEvery.GetValue());
            }
            if (m_downloadMinutes.changed)
            {
                cxsCase.BatchSet("Top.appModelV8.Settings.RSSRefeshRate", "value", m_downloadMinutes.GetValue());
            }

            // Changed is cleared before the event is published, so subscribers see the page as
            // already saved.
            Changed = false;

            IEventAggregator ea = UnityContainer.Resolve<IEventAggregator>();
            if (ea != null)
            {
                // Published with a null payload; subscribers get only the signal and must read the
                // settings themselves.
                ea.GetEvent<StartupDialogParametersChangedEvent>().Publish(null);
            }
        }
    }
}
