/*
 * Five metadata subclasses that change only NodeType, each selecting a different browser node
 * class. They keep the base constructor's empty collections and add no matching rules, so the
 * registering code supplies placement.
 */
using BelneLia.Visualisation.CommonShell;
namespace LanroVex.Modules.ApwnBrowser {
	/// <summary>
	/// Selects the same node class as BrowserBatchProcessPlotNodeMetadata and
	/// BrowserOperatingStepsNodeMetadata.
	/// </summary>
	public class BatchProcessPlotMetadata : BrowserNodeMetadata {		
		public override System.Type NodeType { 
			get { return (typeof(BatchProcessPlotNode)); } 
		}
		public BatchProcessPlotMetadata(string nodeId) : base (nodeId){}
	}
	public class BatchSepPlotMetadata : BrowserNodeMetadata {		
		public override System.Type NodeType { 
			get { return (typeof(BatchSepPlotNode)); } 
		}
		public BatchSepPlotMetadata(string nodeId) : base (nodeId){}
	}
	public class BatchProcessMetadata : BrowserNodeMetadata {		
		public override System.Type NodeType { 
			get { return (typeof(BatchProcessNode)); } 
		}
		public BatchProcessMetadata(string nodeId) : base (nodeId){}
	}
	public class NonBatchProcessMetadata : BrowserNodeMetadata {		
		public override System.Type NodeType { 
			get { return (typeof(NonBatchProcessNode)); } 
		}
		public NonBatchProcessMetadata(string nodeId) : base (nodeId){}
	}
	public class CustomFormBrowserNodeMetadata : BrowserNodeMetadata {		
		public override System.Type NodeType { 
			get { return (typeof(CustomFormBrowserNode)); } 
		}
		public CustomFormBrowserNodeMetadata(string nodeId) : base (nodeId){}
	}
}
