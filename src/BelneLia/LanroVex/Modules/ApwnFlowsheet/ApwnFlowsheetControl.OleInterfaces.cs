/*
 * Declares two OLE COM interfaces as private nested types of the flowsheet control, so only this
 * control can cast COM objects to them and call them. Both are marked ComImport and
 * IUnknown-based, so the runtime calls their methods through native vtable slots rather than
 * managed code. IOleObject.SetClientSite takes the IOleClientSite declared here, which ties the
 * two declarations together.
 */
using BelneLia.LanroVex.Infrastructure;
using System.Runtime.InteropServices;
using System.Windows;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// Interaction logic for ApwnFlowsheetControl.xaml
    /// </summary>
    public partial class ApwnFlowsheetControl : ApwnDocumentControl, System.IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// With InterfaceIsIUnknown, each method maps to the vtable slot after the three IUnknown
        /// slots, in declaration order. Reordering, inserting or removing a member shifts every
        /// later call onto a different native method.
        /// </summary>
        [ComImport]
        [Guid("00000118-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IOleClientSite
        {
            void SaveObject();

            void GetMoniker(uint dwAssign, uint dwWhichMoniker, [MarshalAs(UnmanagedType.IUnknown)] object ppmk);

            void GetContainer([MarshalAs(UnmanagedType.Interface)] object ppContainer);

            void ShowObject();

            void OnShowWindow(bool fShow);

            void RequestNewObjectLayout();
        }

        /// <summary>
        /// The Guid is the interface ID the runtime queries for when a COM object is cast to this
        /// type. If the object does not support it, the cast throws InvalidCastException.
        /// </summary>
        [ComImport]
        [Guid("00000112-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IOleObject
        {
            /// <summary>
            /// Any managed object passed here must implement the nested IOleClientSite, so that the
            /// runtime can expose it to COM through that interface.
            /// </summary>
            void SetClientSite([In] ApwnFlowsheetControl.IOleClientSite pClientSite);

            void GetClientSite([MarshalAs(UnmanagedType.Interface)] ApwnFlowsheetControl.IOleClientSite ppClientSite);

            void SetHostNames([In] [MarshalAs(UnmanagedType.LPWStr)] object szContainerApp, [In] [MarshalAs(UnmanagedType.LPWStr)] object szContainerObj);

            void Close([In] uint dwSaveOption);

            void SetMoniker([In] uint dwWhichMoniker, [In] [MarshalAs(UnmanagedType.Interface)] object pmk);

            void GetMoniker([In] uint dwAssign, [In] uint dwWhichMoniker, [MarshalAs(UnmanagedType.Interface)] object ppmk);

            void InitFromData([In] [MarshalAs(UnmanagedType.Interface)] IDataObject pDataObject, [In] bool fCreation, [In] uint dwReserved);

            void GetClipboardData([In] uint dwReserved, [MarshalAs(UnmanagedType.Interface)] IDataObject ppDataObject);

            void DoVerb([In] uint iVerb, [In] uint lpmsg, [In] [MarshalAs(UnmanagedType.Interface)] object pActiveSite, [In] uint lindex, [In] uint hwndParent, [In] uint lprcPosRect);

            void EnumVerbs([MarshalAs(UnmanagedType.Interface)] object ppEnumOleVerb);

            void Update();

            void IsUpToDate();

            void GetUserClassID([In] uint pClsid);

            void GetUserType([In] uint dwFormOfType, [In] uint pszUserType);

            void SetExtent([In] uint dwDrawAspect, [In] uint psizel);

            void GetExtent([In] uint dwDrawAspect, [Out] uint psizel);

            void Advise([In] [MarshalAs(UnmanagedType.Interface)] object pAdvSink, [Out] uint pdwConnection);

            /// <summary>
            /// The value given here is the connection number that Advise reports for the same sink.
            /// </summary>
            void Unadvise([In] uint dwConnection);

            void EnumAdvise([MarshalAs(UnmanagedType.Interface)] object ppenumAdvise);

            void GetMiscStatus([In] uint dwAspect, [Out] uint pdwStatus);

            void SetColorScheme([In] [MarshalAs(UnmanagedType.LPStruct)] object pLogpal);
        }
    }
}
