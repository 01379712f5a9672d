/*
 * Settable data on a ScreenSubject for the result view: three Name and three Casn strings, a plot
 * window handle and a TDEResultShow render choice.
 */
using System;
using BelneLia.LanroVex.Infrastructure;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// 继承自screensubject
    /// </summary>
    public class TDEResultViewScreenSubject : BelneLia.Visualisation.CommonShell.ScreenSubject
    {
        public string TDEResultViewName1 { get; set; }
        public string TDEResultViewName2 { get; set; }
        public string TDEResultViewName3 { get; set; }
        public string TDEResultViewCasn1 { get; set; }
        public string TDEResultViewCasn2 { get; set; }
        public string TDEResultViewCasn3 { get; set; }

        // 绘图窗口句柄
        public IntPtr TDEResultplotViewHandle { get; set; }

        // 渲染标志
        public TDEResultShow ShowType { get; set; }
    }

}
