/*
 * Holds helper pieces of the result view: a version lookup that joins two strings from the
 * unmanaged wrapper into TDEVersion, Win32 window imports, a progress callback signature, a
 * property-value holder, and a list type whose Add turns numeric text into int, long or a rounded
 * string. The data package builds all twelve of its lists as that list type, so items added to
 * them through Add pass through the same conversion. The value holder keeps plain ArrayLists, so
 * items put into it are stored as given.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.ComponentModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.Engineering.GridControls;
using BelneLia.LanroVex.WpfFindComponent;
using System.Windows.Controls;
using BelneLia.LanroVex.UnmanagedWrapper;
using Microsoft.Practices.Unity;
using BelneLia.AspenCxs;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Interaction logic for TDEResultView.xaml
    /// </summary>
    public partial class TDEResultView : ApwnDocumentControl, INotifyPropertyChanged, IRibbonEmbeddable
    {
        /// <summary>
        /// 获取版本号
        /// </summary>
        private bool GetTDEVersion() {
            string str1 = "";
            string str2 = "";
            // The result is the two out strings joined by a comma and a space, so "a" and "b" give
            // "a, b".
            UnmanagedWrapper.TDEDialogHelp.RetrieveTDEVersion(out str1, out str2);
            this.TDEVersion = str1 + ", " + str2;
            // Returns true on every path, so a caller cannot learn from the return value whether
            // the lookup worked.
            return true;
        }

        #region   [Win32] -- 获取窗体、设置窗体
        /// <summary>
        /// 使用Win32 API得到窗口类名、窗口标题、设置标题等。
        /// </summary>
        public class Win32
        {
            /// <summary>
            /// SetLastError is set on each import, so after a failed call Marshal.GetLastWin32Error
            /// gives the Win32 error code.
            /// </summary>
            [DllImport("user32.dll", SetLastError = true)]
            internal static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

            /// <summary>
            /// GetClassName and GetWindowText write into the caller's StringBuilder, and nMaxCount
            /// should not exceed that builder's capacity, or the copied text can be cut short.
            /// </summary>
            [DllImport("user32.dll", SetLastError = true)]
            internal static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

            [DllImport("user32.dll", SetLastError = true)]
            internal static extern int SetWindowText(IntPtr hWnd, StringBuilder lpString);

            /// <summary>
            /// GetForegroundWindow can return IntPtr.Zero when no window has focus, so check the
            /// handle before passing it to the calls above.
            /// </summary>
            [DllImport("user32.dll", SetLastError = true)]
            internal static extern IntPtr GetForegroundWindow();
        }
        #endregion
        /// <summary>
        /// 定义更新一致性检验进度的委托
        /// </summary>
        public delegate void UpdateProgressDelegate(string VLEname, int percentage, ArrayList AvailableConsistencyResults);

        #region -- 纯组分  -- NIST Params
        /// <summary>
        /// Plain property bag with three parallel groups, Expt, Pred and Calc, each with a count
        /// and three value lists. Expt and Pred also carry status, uncertainty and citation lists,
        /// and Calc does not.
        /// </summary>
        public class NISTPurePropValue
        {
            private string myPropName;
            private int myPropVariables;
            private string myDesProp;
            private string myPropUnits;
            private bool myIsReevaluated;
            /// <summary>
            /// The count is a separate field and is not tied to ExptValues.Count here, so whoever
            /// fills the lists must keep the two in step; the same holds for PredNum and CalcNum.
            /// </summary>
            private int myExptNum;
            private ArrayList myExptValues;
            private ArrayList myExptValues1;
            private ArrayList myExptValues2;
            private ArrayList myExptStatus;
            private ArrayList myExptUncertainty;
            private ArrayList myExptCitation;
            private int myPredNum;
            private ArrayList myPredValues;
            private ArrayList myPredValues1;
            private ArrayList myPredValues2;
            private ArrayList myPredStatus;
            private ArrayList myPredUncertainty;
            private ArrayList myPredCitation;
            private int myCalcNum;
            private ArrayList myCalcValues;
            private ArrayList myCalcValues1;
            private ArrayList myCalcValues2;


            //Property

            public string PropName
            {
                get
                {
                    return myPropName;
                }
                set
                {
                    myPropName = value;
                }
            }

            public int PropVariables
            {
                get
                {
                    return myPropVariables;
                }
                set
                {
                    myPropVariables = value;
                }
            }

            public string DesProp
            {
                get
                {
                    return myDesProp;
                }
                set
                {
                    myDesProp = value;
                }
            }

            public string PropUnits
            {
                get
                {
                    return myPropUnits;
                }
                set
                {
                    myPropUnits = value;
                }
            }

            public bool IsReevaluated
            {
                get
                {
                    return myIsReevaluated;
                }
                set
                {
                    myIsReevaluated = value;
                }
            }

            public int ExptNum
            {
                get
                {
                    return myExptNum;
                }
                set
                {
                    myExptNum = value;
                }
            }

            public ArrayList ExptValues
            {
                get
                {
                    return myExptValues;
                }
                set
                {
                    myExptValues = value;
                }
            }

            public ArrayList ExptValues1
            {
                get
                {
                    return myExptValues1;
                }
                set
                {
                    myExptValues1 = value;
                }
            }

            public ArrayList ExptValues2
            {
                get
                {
                    return myExptValues2;
                }
                set
                {
                    myExptValues2 = value;
                }
            }

            public ArrayList ExptStatus
            {
                get
                {
                    return myExptStatus;
                }
                set
                {
                    myExptStatus = value;
                }
            }

            public ArrayList ExptUncertainty
            {
                get
                {
                    return myExptUncertainty;
                }
                set
                {
                    myExptUncertainty = value;
                }
            }

            public ArrayList ExptCitation
            {
                get
                {
                    return myExptCitation;
                }
                set
                {
                    myExptCitation = value;
                }
            }

            public int PredNum
            {
                get
                {
                    return myPredNum;
                }
                set
                {
                    myPredNum = value;
                }
            }

            public ArrayList PredValues
            {
                get
                {
                    return myPredValues;
                }
                set
                {
                    myPredValues = value;
                }
            }

            public ArrayList PredValues1
            {
                get
                {
                    return myPredValues1;
                }
                set
                {
                    myPredValues1 = value;
                }
            }

            public ArrayList PredValues2
            {
                get
                {
                    return myPredValues2;
                }
                set
                {
                    myPredValues2 = value;
                }
            }

            public ArrayList PredStatus
            {
                get
                {
                    return myPredStatus;
                }
                set
                {
                    myPredStatus = value;
                }
            }

            public ArrayList PredUncertainty
            {
                get
                {
                    return myPredUncertainty;
                }
                set
                {
                    myPredUncertainty = value;
                }
            }

            public ArrayList PredCitation
            {
                get
                {
                    return myPredCitation;
                }
                set
                {
                    myPredCitation = value;
                }
            }

            public int CalcNum
            {
                get
                {
                    return myCalcNum;
                }
                set
                {
                    myCalcNum = value;
                }
            }

            public ArrayList CalcValues
            {
                get
                {
                    return myCalcValues;
                }
                set
                {
                    myCalcValues = value;
                }
            }

            public ArrayList CalcValues1
            {
                get
                {
                    return myCalcValues1;
                }
                set
                {
                    myCalcValues1 = value;
                }
            }

            public ArrayList CalcValues2
            {
                get
                {
                    return myCalcValues2;
                }
                set
                {
                    myCalcValues2 = value;
                }
            }
        }
        #endregion

        #region -- 定义ArrayList
        /// <summary>
        /// 定义ArrayList,使其可以按内容判断类型
        /// Add里面判断类型，进行重写
        /// </summary>
        private class MixDoubleArrayList : ArrayList
        {
            /// <summary>
            /// Tries int, then long, then double, so integer text keeps an integer type and only
            /// fractional values become formatted strings. The value must not be null, because
            /// ToString is called on it before any test.
            /// </summary>
            public override int Add(object value)
            {
                int intNumber;

                // int goes first, so "12" is stored as the int 12 and not as a long or a string.
                if (int.TryParse(value.ToString(), out intNumber))
                {
                    return base.Add(intNumber);
                }
                long longNumber;
                // Reached only when the text is integral but outside int range, for example
                // "3000000000", which is stored as a long.
                if (long.TryParse(value.ToString(), out longNumber))
                {
                    return base.Add(longNumber);
                }
                double doubleNumber;

                // Parsing uses the current culture, so which decimal separator is accepted depends
                // on the machine's settings.
                if (double.TryParse(value.ToString(), out doubleNumber))
                {
                    // "f4" rounds to four decimals before the trailing zeros are trimmed: 12.34567
                    // gives "12.3457", and 2.5 gives "2.5000" and then "2.5".
                    string str = doubleNumber.ToString("f4").TrimEnd('0');

                    // Small positive values would print as "0.0000" and trim to "0." in fixed
                    // format, so values between 1E-20 and 1E-4 switch to exponent form; 0.00001234
                    // gives "1.2340e-005". Negative and zero values stay fixed.
                    if (doubleNumber < 1E-4 && doubleNumber > 1E-20)
                    {
                        // The exponent form is kept whole, so the mantissa zeros and the exponent
                        // digits stay in place here.
                        str = doubleNumber.ToString("e4");
                    }

                    // Fractional values are stored as strings, not as doubles, so code reading the
                    // list gets int, long or string items back.
                    return base.Add(str);
                }

                // Text that parses as no number, such as "n/a", is kept as the original object.
                return base.Add(value); 
            }
        }
        #endregion

        /// <summary>
        /// 组存储VLE 数据包
        /// </summary>
        private class MixProeprtyDataPackage
        {
            /// <summary>
            /// Every list starts empty instead of null, so callers can Add at once, and each item
            /// goes through the numeric conversion above.
            /// </summary>
            public MixProeprtyDataPackage()
            {
                this.expValues = new MixDoubleArrayList();
                this.expX1 = new MixDoubleArrayList();
                this.expTemp = new MixDoubleArrayList();
                this.expPres = new MixDoubleArrayList();
                this.expUncertainty = new MixDoubleArrayList();
                this.expUncX1 = new MixDoubleArrayList();
                this.expUncT = new MixDoubleArrayList();
                this.expUncP = new MixDoubleArrayList();
                this.expX2 = new MixDoubleArrayList();
                this.expY2 = new MixDoubleArrayList();
                this.expUncX2 = new MixDoubleArrayList();
                this.expUncY2 = new MixDoubleArrayList();
            }

            /// <summary>
            /// The setters allow a whole list to be swapped, and a null list set here would break
            /// later Add calls.
            /// </summary>
            public MixDoubleArrayList expValues { get; set; }

            public MixDoubleArrayList expX1 { get; set; }

            public MixDoubleArrayList expTemp { get; set; }

            public MixDoubleArrayList expPres { get; set; }

            public MixDoubleArrayList expUncertainty { get; set; }

            public MixDoubleArrayList expUncX1 { get; set; }

            public MixDoubleArrayList expUncT { get; set; }

            public MixDoubleArrayList expUncP { get; set; }

            public MixDoubleArrayList expX2 { get; set; }

            public MixDoubleArrayList expY2 { get; set; }

            public MixDoubleArrayList expUncX2 { get; set; }

            public MixDoubleArrayList expUncY2 { get; set; }

        }
       
    }

}
