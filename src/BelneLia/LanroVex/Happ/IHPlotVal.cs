/*
 * Declares COM interop views of a native plot-value object and of an application object, so
 * managed code can read and set plot titles, labels, point data, axis and curve settings and
 * annotations. IHPlotVal holds the base members. IHPlotVal2 derives from it, repeats every base
 * member, and then adds per-index line colour, line type, marker type and marker size. IHapp
 * exposes a default Name and a Tree that returns an IHNode, the same interface type that IHPlotVal
 * takes as its Context. Annotations come back as PLOTTEXT records. No managed body runs in these
 * members: each call goes through the runtime's COM marshalling to the native object.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BelneLia.LanroVex.Happ
{
    /// <summary>
    /// No InterfaceType attribute is given, so the runtime treats this interface as dual.
    /// Early-bound slots follow declaration order, so moving, adding or removing a member shifts
    /// every later slot and makes calls land on the wrong native method. The DispIds must match the
    /// server's for late-bound calls to reach the right member.
    /// </summary>
    [ComImport, Guid("11677780-B72B-11D0-A943-0000C0A118DB")]
    public interface IHPlotVal
    {
        /// <summary>
        /// Each accessor takes its own slot, in the order written here: get, then set. The node
        /// crosses as a COM interface pointer, and the runtime wraps it as an IHNode.
        /// </summary>
        [DispId(1610743808)]
        IHNode Context { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743808)][return: MarshalAs(UnmanagedType.Interface)]get;[MethodImpl(MethodImplOptions.InternalCall), DispId(1610743808)][param: In] [param: MarshalAs(UnmanagedType.Interface)]set; }
        /// <summary>
        /// Titles cross as BSTRs, which the marshaller converts to and from managed strings. A null
        /// string travels as a null BSTR.
        /// </summary>
        [DispId(1610743810)]
        string Title { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743810)][return: MarshalAs(UnmanagedType.BStr)]get;[MethodImpl(MethodImplOptions.InternalCall), DispId(1610743810)][param: In] [param: MarshalAs(UnmanagedType.BStr)]set; }
        /// <summary>
        /// This member has only a getter, so it takes one slot against Title's two, and it cannot
        /// be written from here.
        /// </summary>
        [DispId(1610743811)]
        string TitleInt { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743811)][return: MarshalAs(UnmanagedType.BStr)]get; }
        /// <summary>
        /// This uses the same get/set BSTR pattern as Title, and the get-only XAxisTitleInt follows
        /// it with the next DispId.
        /// </summary>
        [DispId(1610743813)]
        string XAxisTitle { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743813)][return: MarshalAs(UnmanagedType.BStr)]get;[MethodImpl(MethodImplOptions.InternalCall), DispId(1610743813)][param: In] [param: MarshalAs(UnmanagedType.BStr)]set; }
        [DispId(1610743814)]
        string XAxisTitleInt { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743814)][return: MarshalAs(UnmanagedType.BStr)]get; }
        
        /// <summary>
        /// IndexerName gives the accessors the names get_YAxisTitle and set_YAxisTitle, which
        /// IHPlotVal2 declares as plain methods. nAxis is an object marshalled as a VARIANT, so the
        /// runtime type of the argument decides the VARIANT type the native side receives. Optional
        /// marks the parameter as skippable in the COM signature.
        /// </summary>
        [IndexerName("YAxisTitle"), DispId(1610743816)]
        string this[[In, Optional, MarshalAs(UnmanagedType.Struct)] object nAxis]
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743816)][return: MarshalAs(UnmanagedType.BStr)]get;
            // The assigned title is the last argument of the set accessor, after nAxis. This
            // matches the (nAxis, pVal) order of set_YAxisTitle in IHPlotVal2.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743816)][param: In][param: MarshalAs(UnmanagedType.BStr)]set;
        }

        /// <summary>
        /// C# allows only one indexer name per type, so further parameterized COM properties are
        /// declared as get_ or set_ methods marked SpecialName. To C# callers they are ordinary
        /// methods. As with the indexer, nAxis goes across as a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743817), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_YAxisTitleInt([In, Optional, MarshalAs(UnmanagedType.Struct)] object nAxis);

        /// <summary>
        /// get_Label and set_Label share DispId 1610743819, so late binding sees them as one
        /// property. Their early-bound slots are not adjacent, because get_LabelInt sits between
        /// them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743819), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Label([In] int index);

        /// <summary>
        /// This is a get-only counterpart of Label with its own DispId. It has no setter anywhere
        /// in the interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743820), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_LabelInt([In] int index);

        /// <summary>
        /// The setter takes the third slot of the three Label members, after get_LabelInt, and
        /// vtable calls depend on that position. The label string is marshalled as a BSTR, after
        /// the int index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743819), SpecialName]
        void set_Label([In] int index, [In, MarshalAs(UnmanagedType.BStr)] string Label);

        /// <summary>
        /// These are plain int counts. Together with NVariables and NXVariables they give the sizes
        /// of the data that the XData and YData members address by index and datano.
        /// </summary>
        [DispId(1610743822)]
        int NPoints { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743822)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743822)][param: In]set; }
        
        [DispId(1610743824)]
        int NVariables { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743824)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743824)][param: In]set; }
        
        [DispId(1610743826)]
        int NXVariables { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743826)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743826)][param: In]set; }
        
        /// <summary>
        /// This reads one value as a double, addressed by index and datano. Its DispId differs from
        /// set_XData's, so late binding does not pair the two as one property.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743828)]
        double get_XDataValue([In] int index, [In] int datano);

        /// <summary>
        /// Writes take a short attr and a VARIANT p3, so the caller's argument type decides what is
        /// sent, and it need not be a double. The read path, by contrast, only returns doubles.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743829)]
        void set_XData([In] int index, [In] int datano, [In] short attr, [In, MarshalAs(UnmanagedType.Struct)] object p3);

        /// <summary>
        /// This is the Y counterpart of get_XDataValue, taking the same two int indices and
        /// returning a double.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743830)]
        double get_YDataValue([In] int index, [In] int datano);

        /// <summary>
        /// This has the same shape as set_XData, with the short attr and VARIANT payload, under its
        /// own DispId that is separate from the getter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743831)]
        void set_YData([In] int index, [In]  int datano, [In] short attr, [In, MarshalAs(UnmanagedType.Struct)] object p3);
        
        /// <summary>
        /// On a COM interface, bool marshals by default as VARIANT_BOOL, a 16-bit value where true
        /// is -1 and false is 0.
        /// </summary>
        [DispId(1610743835)]
        bool SwapAxises { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743835)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743835)][param: In]set; }
        
        [DispId(1610743837)]
        bool ReverseXAxis { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743837)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743837)][param: In]set; }
        
        [DispId(1610743839)]
        bool AddTimeStamp { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743839)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743839)][param: In]set; }
        
        [DispId(1610743841)]
        bool ShowLegend { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743841)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743841)][param: In]set; }
        
        /// <summary>
        /// The plot type is a raw int, and no enum here limits which values can be set.
        /// </summary>
        [DispId(1610743843)]
        int PlotType { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743843)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743843)][param: In]set; }
        
        [DispId(1610743845)]
        bool Parametric { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743845)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743845)][param: In]set; }
        
        [DispId(1610743847)]
        string ZAxisTitle { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743847)][return: MarshalAs(UnmanagedType.BStr)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743847)][param: In][param: MarshalAs(UnmanagedType.BStr)]set; }
        
        [DispId(1610743848)]
        string ZAxisTitleInt { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743848)][return: MarshalAs(UnmanagedType.BStr)]get; }
        
        /// <summary>
        /// Live and CanLive are separate flags, each with its own get/set pair and DispId. Nothing
        /// in these declarations ties one to the other.
        /// </summary>
        [DispId(1610743850)]
        bool Live { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743850)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743850)][param: In]set; }
        
        /// <summary>
        /// This is a get-only count of annotations. The annotations themselves are read one at a
        /// time through get_AnnotationText.
        /// </summary>
        [DispId(1610743853)]
        int AnnotationCount { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743853)]get; }
        
        /// <summary>
        /// This returns a PLOTTEXT by value. The marshaller copies the struct and turns its two
        /// BSTR fields into managed strings, so PLOTTEXT's field order and types have to match the
        /// native record.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743854)]
        PLOTTEXT get_AnnotationText([In] int index);
        
        /// <summary>
        /// GridType, MarkerSize and LineStyle are 16-bit shorts, unlike the int PlotType.
        /// </summary>
        [DispId(1610743855)]
        short GridType { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743855)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743855)][param: In]set; }
        
        [DispId(1610743857)]
        short MarkerSize { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743857)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743857)][param: In]set; }
        
        [DispId(1610743859)]
        bool ShowDiagonalLine { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743859)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743859)][param: In]set; }
        
        [DispId(1610743861)]
        short LineStyle { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743861)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743861)][param: In]set; }
        
        /// <summary>
        /// This is a get-only per-index flag, and nothing in the interface writes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743863)]
        bool get_XDataInteger([In] int index);

        [DispId(1610743864)]
        bool ShowZeroLine { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743864)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743864)][param: In]set; }

        /// <summary>
        /// get_AxisMap and set_AxisMap share a DispId and sit in adjacent slots, so they form one
        /// indexed property under both kinds of binding. pAxis is the value being written.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743866)]
        int get_AxisMap([In] int index);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743866)]
        void set_AxisMap([In] int index, [In] int pAxis);
        /// <summary>
        /// CurveStyle follows the same adjacent get/set layout as AxisMap, with pStyle as the
        /// written value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743868)]
        int get_CurveStyle([In] int index);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743868)]
        void set_CurveStyle([In] int index, [In] int pStyle);
        
        [DispId(1610743871)]
        bool SquarePlot { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743871)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743871)][param: In]set; }
        
        [DispId(1610743873)]
        bool CanLive { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743873)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743873)][param: In]set; }

        /// <summary>
        /// This is indexed by VarNo rather than index. The getter and setter share DispId
        /// 1610743875 and are the last two slots of IHPlotVal.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743875)]
        int get_AxisScale([In] int VarNo);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743875)]
        void set_AxisScale([In] int VarNo, [In] int pScale);
    }

    /// <summary>
    /// The extension interface is dual, so it binds through both the vtable and IDispatch. It
    /// redeclares every IHPlotVal member ahead of its own slots.
    /// </summary>
    [ComImport, Guid("EE89DDB7-133D-4657-A64A-4A36E3564C89"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IHPlotVal2 : IHPlotVal
    {
        /// <summary>
        /// The IHPlotVal members again, in its slot order and with its DispIds, so that the
        /// early-bound slots of the members below come after them. The YAxisTitle indexer is
        /// declared by its accessors, as this interface already has an indexer named LineColor.
        /// </summary>
        [DispId(1610743808)]
        new IHNode Context { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743808)][return: MarshalAs(UnmanagedType.Interface)]get;[MethodImpl(MethodImplOptions.InternalCall), DispId(1610743808)][param: In] [param: MarshalAs(UnmanagedType.Interface)]set; }
        [DispId(1610743810)]
        new string Title { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743810)][return: MarshalAs(UnmanagedType.BStr)]get;[MethodImpl(MethodImplOptions.InternalCall), DispId(1610743810)][param: In] [param: MarshalAs(UnmanagedType.BStr)]set; }
        [DispId(1610743811)]
        new string TitleInt { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743811)][return: MarshalAs(UnmanagedType.BStr)]get; }
        [DispId(1610743813)]
        new string XAxisTitle { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743813)][return: MarshalAs(UnmanagedType.BStr)]get;[MethodImpl(MethodImplOptions.InternalCall), DispId(1610743813)][param: In] [param: MarshalAs(UnmanagedType.BStr)]set; }
        [DispId(1610743814)]
        new string XAxisTitleInt { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743814)][return: MarshalAs(UnmanagedType.BStr)]get; }
        /// <summary>
        /// This stands in for the base YAxisTitle indexer, with the same DispId 1610743816, getter
        /// first, in the same slot position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743816), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_YAxisTitle([In, Optional, MarshalAs(UnmanagedType.Struct)] object nAxis);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743816), SpecialName]
        void set_YAxisTitle([In, Optional, MarshalAs(UnmanagedType.Struct)] object nAxis, [In, MarshalAs(UnmanagedType.BStr)] string pVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743817), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string get_YAxisTitleInt([In, Optional, MarshalAs(UnmanagedType.Struct)] object nAxis);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743819), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string get_Label([In] int index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743820), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string get_LabelInt([In] int index);
        /// <summary>
        /// This keeps the base order, placing set_Label after get_LabelInt, so the slots line up
        /// with IHPlotVal's.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743819), SpecialName]
        new void set_Label([In] int index, [In, MarshalAs(UnmanagedType.BStr)] string Label);
        [DispId(1610743822)]
        new int NPoints { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743822)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743822)][param: In]set; }
        [DispId(1610743824)]
        new int NVariables { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743824)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743824)][param: In]set; }
        [DispId(1610743826)]
        new int NXVariables { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743826)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743826)][param: In]set; }
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743828)]
        new double get_XDataValue([In] int index, [In] int datano);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743829)]
        new void set_XData([In] int index, [In] int datano, [In] short attr, [In, MarshalAs(UnmanagedType.Struct)] object p3);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743830)]
        new double get_YDataValue([In] int index, [In] int datano);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743831)]
        new void set_YData([In] int index, [In]  int datano, [In] short attr, [In, MarshalAs(UnmanagedType.Struct)] object p3);
        [DispId(1610743835)]
        new bool SwapAxises { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743835)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743835)][param: In]set; }
        [DispId(1610743837)]
        new bool ReverseXAxis { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743837)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743837)][param: In]set; }
        [DispId(1610743839)]
        new bool AddTimeStamp { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743839)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743839)][param: In]set; }
        [DispId(1610743841)]
        new bool ShowLegend { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743841)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743841)][param: In]set; }
        [DispId(1610743843)]
        new int PlotType { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743843)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743843)][param: In]set; }
        [DispId(1610743845)]
        new bool Parametric { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743845)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743845)][param: In]set; }
        [DispId(1610743847)]
        new string ZAxisTitle { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743847)][return: MarshalAs(UnmanagedType.BStr)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743847)][param: In][param: MarshalAs(UnmanagedType.BStr)]set; }
        [DispId(1610743848)]
        new string ZAxisTitleInt { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743848)][return: MarshalAs(UnmanagedType.BStr)]get; }
        [DispId(1610743850)]
        new bool Live { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743850)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743850)][param: In]set; }
        [DispId(1610743853)]
        new int AnnotationCount { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743853)]get; }
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743854)]
        new PLOTTEXT get_AnnotationText([In] int index);
        [DispId(1610743855)]
        new short GridType { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743855)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743855)][param: In]set; }
        [DispId(1610743857)]
        new short MarkerSize { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743857)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743857)][param: In]set; }
        [DispId(1610743859)]
        new bool ShowDiagonalLine { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743859)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743859)][param: In]set; }
        [DispId(1610743861)]
        new short LineStyle { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743861)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743861)][param: In]set; }
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743863)]
        new bool get_XDataInteger([In] int index);
        [DispId(1610743864)]
        new bool ShowZeroLine { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743864)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743864)][param: In]set; }
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743866)]
        new int get_AxisMap([In] int index);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743866)]
        new void set_AxisMap([In] int index, [In] int pAxis);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743868)]
        new int get_CurveStyle([In] int index);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743868)]
        new void set_CurveStyle([In] int index, [In] int pStyle);
        [DispId(1610743871)]
        new bool SquarePlot { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743871)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743871)][param: In]set; }
        [DispId(1610743873)]
        new bool CanLive { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743873)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743873)][param: In]set; }
        /// <summary>
        /// The AxisScale pair ends the redeclared base members, so every member declared after it
        /// takes a slot beyond the base set.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743875)]
        new int get_AxisScale([In] int VarNo);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610743875)]
        new void set_AxisScale([In] int VarNo, [In] int pScale);

        /// <summary>
        /// This is the first member that IHPlotVal2 adds, with DispIds in a higher range than the
        /// redeclared ones. Both the index and the colour are 16-bit shorts.
        /// </summary>
        [IndexerName("LineColor"), DispId(1610809346)]
        short this[[In] short index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809346)]get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809346)][param: In]set; }

        /// <summary>
        /// LineType, MarkerType and the per-index MarkerSize each pair a getter and a setter under
        /// one DispId, indexed by a short.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610809348)]
        short get_LineType([In] short index);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610809348)]
        void set_LineType([In] short index, [In] short type);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610809350)]
        short get_MarkerType([In] short index);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610809350)]
        void set_MarkerType([In] short index, [In] short type);
        /// <summary>
        /// This per-index MarkerSize sits alongside the scalar MarkerSize property redeclared from
        /// the base interface. The two have different DispIds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610809352)]
        short get_MarkerSize([In] short index);
        /// <summary>
        /// This takes two parameters, so it does not clash with set_MarkerSize(short value), the
        /// setter that C# generates for the scalar MarkerSize property redeclared above.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1610809352)]
        void set_MarkerSize([In] short index, [In] short size);
    }

    /// <summary>
    /// This is a dual interface. DefaultMember("Name") together with DispId 0 makes Name the
    /// object's default value for late-bound callers.
    /// </summary>
    [ComImport, DefaultMember("Name"), InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("8E567521-F9BA-11CF-90B2-0000C0A810C4")]
    public interface IHapp
    {
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)][return: MarshalAs(UnmanagedType.BStr)]get; }

        /// <summary>
        /// This returns an IHNode as a COM interface pointer. Its DispId number also appears on
        /// Label in IHPlotVal, but DispIds are scoped per interface, so the two do not conflict.
        /// </summary>
        [DispId(1610743819)]
        IHNode Tree { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743819)][return: MarshalAs(UnmanagedType.Interface)]get; }
    }

}
