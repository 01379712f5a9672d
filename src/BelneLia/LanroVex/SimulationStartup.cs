/*
 * Defines an event type derived from RoutedCompositePresentationEvent for stream results, with an
 * argument class carrying no data, so publishing only signals that it occurred.
 */
using BelneLia.Visualisation.CommonShell;
using System;  
using Microsoft.Practices.Composite.Presentation.Events;  

namespace BelneLia.LanroVex  
{  
    public class StreamResultsEvent : RoutedCompositePresentationEvent<StreamResultsEventArgs>  
    {  
         /// <summary>
         /// ctor
         /// </summary>
        public StreamResultsEvent(){}  
    }  
      
  
    public class StreamResultsEventArgs : EventArgs  
    {  
         /// <summary>
         /// ctor
         /// </summary>
        public StreamResultsEventArgs(){}  
    }  
}
