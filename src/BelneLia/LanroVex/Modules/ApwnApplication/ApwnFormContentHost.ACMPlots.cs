/*
 * Builds plot screens from the model forms of a node type. GetACMPlotSettings and
 * GetACMPlotFormSettings find the FORM element whose NAME matches a plot in the forms XML.
 * GetACMPlotData looks up that form's wildcard variable paths on the current node through
 * EOVariableUtils and turns the replies into point XML. ShowACMPlotScreen combines the settings
 * and points into a screen subject and publishes it as a ShowScreenEvent. GetACMPlotData also
 * writes _XVarPath, _YVarPath and _VarPaths, so the screen subjects read those fields only after
 * it has run. ShowSensitivitySurfacePlotScreen publishes a 3D surface chosen in a dialog the same
 * way, and the remaining members forward interface calls to the control's own members.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Controls;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using WpfPlotWizards = BelneLia.LanroVex.Localization.WpfPlotWizards;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.ColumnAnalysis.UserInterfaces;
using BelneLia.EquipmentAnalysis.UserInterface;
using BelneLia.Visualisation.CommonShell;
using IronPython.Hosting;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Microsoft.Scripting.Hosting;
using MessageBox = System.Windows.MessageBox;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
   /// <summary>
   /// Interaction logic for ApwnFormContentHost.xaml
   /// </summary>
   public partial class ApwnFormContentHost : ApwnDocumentControl, IRibbonEmbeddable, IFormedScreenInfo, IAdbTopProvider, ITabPageScreen, IUnityContainerHost, 
      BelneLia.WpfControls.Engineering.ISimulatorStatusReceiver
   {
      #region Fields

      /// <summary>
      /// Both dictionaries are static, so they are shared by every instance of this control rather
      /// than kept per document.
      /// </summary>
      private static readonly Dictionary<string, string> _plotWizardPaneNames =
            new Dictionary<string, string>();
      private static readonly Dictionary<string, string> _sessionSettings =  
            new Dictionary<string, string>();
      /// <summary>
      /// Registers MainTitle as a string dependency property owned by this control, and routes
      /// every change to the static OnMainTitlePropertyChanged callback.
      /// </summary>
      public static readonly DependencyProperty MainTitleProperty = 
         DependencyProperty.Register("MainTitle", typeof(string), typeof(ApwnFormContentHost), 
            new FrameworkPropertyMetadata(OnMainTitlePropertyChanged));
      /// <summary>
      /// SubTitle uses plain PropertyMetadata rather than FrameworkPropertyMetadata, with
      /// OnSubTitlePropertyChanged as its change callback.
      /// </summary>
      public static readonly DependencyProperty SubTitleProperty = DependencyProperty.Register("SubTitle", typeof(string), typeof(ApwnFormContentHost), 
            new PropertyMetadata(OnSubTitlePropertyChanged));

      #endregion

      #region Public Methods

      private partial struct BatchSepPlotInfo
      {
         /// <summary>
         /// The setters are private, so ID, Title and Description can only be assigned from inside
         /// the struct itself.
         /// </summary>
         public string ID {get; private set;}
         public string Title {get;private set;}
         public string Description {get; private set;}
      }

      private static bool rescurse = false;

      /// <summary>
      /// isNow and was pair up by index, and each holds five entries.
      /// </summary>
      private static string[] isNow = { "RADFRAC", "CONSEP", "HEATER", "HEATX", "HEATX" };
      private static string[] was = { "(CONSEP)", "(RADFRAC)", "(MIXER)", "(HEATER)", "(MIXER)" };
      /// <summary>
      /// Returns the plot settings text of the form named sPlotName under node type sNodeType. It
      /// returns an empty string when the forms XML is missing or no form matches. A 2D form yields
      /// its PlotInputFile value as it stands. A form with Plot3d set to 1 gets a generated
      /// three-variable settings block instead, and its X, Y and Z profile names are returned in
      /// s3DPlotAxisNames.
      /// </summary>
      private string GetACMPlotSettings(string sNodeType, string sPlotName, out bool b3DPlot, out string s3DPlotAxisNames)
      {
         string sPlotSettings = string.Empty;
         // The out values are set before the XML is read, so an early return leaves the caller
         // with a 2D flag and empty axis names.
         b3DPlot = false;
         s3DPlotAxisNames = "";
         XmlDocument xmlDoc = GetACMModelFormsXmlDoc(sNodeType);
         if (xmlDoc == null)
         {
            return string.Empty;
         }
         XmlNodeList formsList = xmlDoc.GetElementsByTagName("FORM");
         for(int i0 = 0; i0 < formsList.Count; i0++)
         {
           // Each FORM element is expected to carry a NAME attribute, because that attribute's
           // Value is read directly. The comparison is exact and case-sensitive.
           if(((XmlAttribute)formsList[i0].Attributes.GetNamedItem("NAME")).Value == sPlotName)
             {
             Collection<string> sSettingNameList = new Collection<string>();
             Collection<string> sSettingValueList = new Collection<string>();
             // GetACMFormSettings fills the two lists in step, so entry j0 of the name list pairs
             // with entry j0 of the value list.
             GetACMFormSettings(formsList[i0].InnerXml, sSettingNameList, sSettingValueList);
                string XProfileName = string.Empty;
                string YProfileName = string.Empty;
                string ZProfileName = string.Empty; 
                // Settings are read in document order and the loop stops at PlotInputFile. Plot3d
                // and the profile names therefore count only if they appear before it, and a
                // Plot3d that comes later leaves the form treated as 2D.
                for (int j0 = 0; j0 < sSettingNameList.Count; j0++)
                {
                  if (sSettingNameList[j0] == "Plot3d" && sSettingValueList[j0] == "1")
                  {
                     b3DPlot = true;
                  }
                  else if (sSettingNameList[j0] == "XProfileName")
                  {
                     XProfileName = sSettingValueList[j0];
                  }
                  else if (sSettingNameList[j0] == "YProfileName")
                  {
                     YProfileName = sSettingValueList[j0];
                  }
                  else if (sSettingNameList[j0] == "ProfileNames")
                  {
                     // Only ']' is removed before the value is cut at spaces, and the third token
                     // becomes the Z name. For example "[A B C]" gives "[A", "B" and "C", so Z is
                     // "C". Fewer than three tokens leave Z empty.
                     string[] names = sSettingValueList[j0].Replace("]", "").Split(' ');
                     if(names.Length >=3)
                        ZProfileName = names[2];
                  }
                  else if (sSettingNameList[j0] == "PlotInputFile")
                  {
                     if (!b3DPlot)
                     {
                        sPlotSettings = sSettingValueList[j0];
                        break;
                     }
                     else
                     {
                        // Builds a type 5 settings block with three variables, each mapped to its
                        // own axis. With X, Y and Z named T, P and F, the blocks read Label:T,
                        // Label:P and Label:F in that order.
                        sPlotSettings = "Type:5\nTitle:" + sPlotName + "\nNVars:3\nNYaxes:3\n";
                        sPlotSettings += "Var:1\nAxisMap:1\nLabel:" + XProfileName + "\n";
                        sPlotSettings += "Var:2\nAxisMap:2\nLabel:" + YProfileName + "\n";
                        sPlotSettings += "Var:3\nAxisMap:3\nLabel:" + ZProfileName + "\n";
                        break;
                     }
                  }
                }
                // The axis names are joined with '\n' so that ShowACMPlotScreen can split them
                // back into three lines. 2D forms keep the empty default.
                if (b3DPlot)
                {
                  s3DPlotAxisNames = XProfileName + "\n" + YProfileName + "\n" + ZProfileName;
                  break;
                }
                // Only the first form with a matching name is used.
                break;
            }
         }
         // When Plot3d is 1 but no PlotInputFile setting follows it, the result is empty while
         // b3DPlot is still true.
         return sPlotSettings;
      }

      /// <summary>
      /// Fills the caller's lists with the settings of the form named sPlotName. iR gets that
      /// form's RunPlot value from GetACMFormType, or -1 when the XML is missing or nothing
      /// matches. Unlike GetACMPlotSettings, this loop does not stop at the first match. Several
      /// forms with the same name all append their settings to the lists, and iR ends with the
      /// value of the last one.
      /// </summary>
      private void GetACMPlotFormSettings(string sNodeType, string sPlotName, Collection<string> sSettingNameList, 
                                          Collection<string> sSettingValueList, out int iR)
      {
          iR = -1;
         XmlDocument xmlDoc = GetACMModelFormsXmlDoc(sNodeType);
         if (xmlDoc == null)
         {
            return;
         }
         XmlNodeList formsList = xmlDoc.GetElementsByTagName("FORM");
         for (int i0 = 0; i0 < formsList.Count; i0++)
         {
            if (((XmlAttribute)formsList[i0].Attributes.GetNamedItem("NAME")).Value == sPlotName)
            {
               GetACMFormSettings(formsList[i0].InnerXml, sSettingNameList, sSettingValueList);
                iR = GetACMFormType(formsList[i0].InnerXml);
            }
         }
      }

      /// <summary>
      /// Reads the integer after "RunPlot:" up to the next CRLF and returns it only when it is 0 or
      /// 1; every other case yields -1. For example "RunPlot:1\r\n" gives 1. "RunPlot:2\r\n",
      /// "RunPlot:\r\n" and a RunPlot entry with no CRLF after it all give -1.
      /// </summary>
      private int GetACMFormType(string sFormText)
      {
          int ret = 0;
          int i = sFormText.IndexOf("RunPlot:");
          if (i < 0)
          {
              ret = -1;
          } else 
          {
            // "RunPlot:" is eight characters long, so a gap of eight or less means nothing follows
            // the colon. A missing CRLF makes j equal -1 and the gap negative, which also falls
            // into the -1 case.
            int j = sFormText.IndexOf("\r\n", i);
            if (j - i <= 8)
            {
                ret = -1;
            }
            else
            {
                string s = sFormText.Substring(i, j - i);
                string[] ss = s.Split(':');
                if (ss.Length < 2)
                {
                    ret = -1;
                } 
                else
                {
                    // TryParse with its default style accepts surrounding spaces, so "RunPlot: 1"
                    // still gives 1.
                    if (!Int32.TryParse(ss[1], out ret))
                    {
                        ret = -1;
                    }
                    else
                    {
                        if (ret >= 2 || ret < 0)
                            ret = -1;
                    }
                }
            }
          }
        return ret;
      }

      /// <summary>
      /// Looks up the named form's wildcard variable paths on the current node and returns the plot
      /// points as XML text. It returns an empty string when the form lists no wildcard path or the
      /// points cannot be built. Along the way it fills the unit and mask outputs for
      /// ShowACMPlotScreen, and stores the X path, the Y path and the joined variable paths in
      /// _XVarPath, _YVarPath and _VarPaths. If any mask contains "*,*", the points are dataPoint
      /// elements with x, y and z. Otherwise they are Point elements with XData and YData under a
      /// NumofPoints header.
      /// </summary>
      private string GetACMPlotData(string sNodeType, string sPlotName, out  Collection<string> sYVarUOMList, 
                 out string sXUOM, out string sYUOM, out Collection<string> sVarMaskList, out Collection<int> iVarInfoList, 
                 out int iRunPlot)
      {
         iRunPlot = 0;
         Collection<string> sSettingNameList = new Collection<string>();
         Collection<string> sSettingValueList = new Collection<string>();
         sYVarUOMList = new Collection<string>();
         sXUOM = "";
         sYUOM = "";
         sVarMaskList = new Collection<string>();
         iVarInfoList = new Collection<int>();
         int iR = -1;
         GetACMPlotFormSettings(sNodeType, sPlotName, sSettingNameList, sSettingValueList, out iR);
         Collection<string> sVarNameList = new Collection<string>();
         string sVarPathsStr = string.Empty;
         string sXVarPath = string.Empty;
         string sYVarPath = string.Empty;
         // When a setting name appears more than once, the later value wins for each of the three
         // names.
         for (int j0 = 0; j0 < sSettingNameList.Count; j0++)
         {
            if (sSettingNameList[j0] == "VariablesPaths")
            {
               sVarPathsStr = sSettingValueList[j0];
            }
            else if (sSettingNameList[j0] == "XVars")
            {
               sXVarPath = sSettingValueList[j0];
            }
            else if (sSettingNameList[j0] == "YVars")
            {
               sYVarPath = sSettingValueList[j0];
            }
         }
         // Tokens are taken at even positions from index 2 onward and kept only when they contain
         // '*'. For "n a P(*) b Q(*)" this keeps P(*) and Q(*), upper-cased.
         string[] ss = sVarPathsStr.Split(' ');
         for (int i0 = 2; i0 < ss.Length; i0 += 2)
         {
            if (ss[i0].IndexOf('*') >= 0)
            {
               sVarNameList.Add(ss[i0].ToUpper());
            }
         }
         // With no wildcard path, the method returns before any mask is recorded. The caller then
         // gets an empty result with an empty sVarMaskList and shows no message.
         if (sVarNameList.Count <= 0)
         {
            return string.Empty;
         }

         // Only the second space-separated token of XVars and YVars is kept, upper-cased. A value
         // with a single token leaves the path empty.
         string[] xs = sXVarPath.Split(' ');
         if (xs.Length >= 2)
         {
            sXVarPath = xs[1].ToUpper();
         }
         else
         {
            sXVarPath = string.Empty;
         }

         string[] ys = sYVarPath.Split(' ');
         if (ys.Length >= 2)
         {
            sYVarPath = ys[1].ToUpper();
         }
         else
         {
            sYVarPath = string.Empty;
         }
         sVarPathsStr = "";

         // Joins the masks with '$', so P(*) and Q(*) become "P(*)$Q(*)".
         int num1 = sVarNameList.Count;
         int num2 = num1 - 1;
         for (int i0 = 0; i0 < num1; i0++)
         {
            sVarPathsStr += sVarNameList[i0];
            if (i0 < num2)
            {
               sVarPathsStr += "$";
            }
         }


         // These fields are written before any values are looked up. The screen subjects in
         // ShowACMPlotScreen read them after this call returns.
         _XVarPath = sXVarPath;
         _YVarPath = sYVarPath;
         _VarPaths = sVarPathsStr;

         Collection<string> SSTs = new Collection<string>();
         Collection<string> sYVars = new Collection<string>();
         string sXVars = string.Empty;
         string sYVars1 = string.Empty;
         // The X and Y lookups try block parameters first and fall back to block variables; the
         // per-mask lookup below uses the opposite order. Only paths containing '*' are looked up.
         if (sXVarPath.IndexOf("*") >= 0)
         {
           sXVars = BelneLia.LanroVex.UnmanagedWrapper.EOVariableUtils.GetEOBlockParameters(_sCurrentNodeName, sXVarPath);
           if (string.IsNullOrEmpty(sXVars))
             sXVars = BelneLia.LanroVex.UnmanagedWrapper.EOVariableUtils.GetEOBlockVariables(_sCurrentNodeName, sXVarPath);
         }
         if (sYVarPath.IndexOf("*") >= 0)
         {
           sYVars1 = BelneLia.LanroVex.UnmanagedWrapper.EOVariableUtils.GetEOBlockParameters(_sCurrentNodeName, sYVarPath);
           if (string.IsNullOrEmpty(sYVars1))
             sYVars1 = BelneLia.LanroVex.UnmanagedWrapper.EOVariableUtils.GetEOBlockVariables(_sCurrentNodeName, sYVarPath);
         }
         // The reply is split at '='. The second line of the last piece, trimmed, is the unit, and
         // "*" means no unit. Each piece after the first contributes the text before its first
         // line break. For "A(0) = 1.5\nK\nA(1) = 2.0\nK" this gives SSTs "1.5" and "2.0" and unit
         // "K". Each piece after an '=' must contain a line break, because Substring is cut there.
         if (!string.IsNullOrEmpty(sXVars))
         {
            string[] subSectStrs = sXVars.Split('=');
            int lenSubSectStrs = subSectStrs.Length;
            string[] ss1 = subSectStrs[lenSubSectStrs - 1].Split('\n');
            int lenss1 = ss1.Length;
            if(lenss1 > 1)
            {
               sXUOM = ss1[1];
               sXUOM = sXUOM.Trim();
               if(sXUOM == "*")
                 sXUOM = "";
            }
            else
            {
               sXUOM = "";
            }

            int idx = 0;
            string s2 = "";

             for (int i0 = 1; i0 < lenSubSectStrs; i0++)
             {
               idx = subSectStrs[i0].IndexOf('\n');
               s2 = subSectStrs[i0].Substring(0, idx);
               s2 = s2.Trim();
               SSTs.Add(s2);
             }
         }
         // The Y reply is parsed the same way into sYVars and sYUOM.
         if (!string.IsNullOrEmpty(sYVars1))
         {
            string[] subSectStrs1 = sYVars1.Split('=');
            int lenSubSectStrs1 = subSectStrs1.Length;
            string[] ss1 = subSectStrs1[lenSubSectStrs1 - 1].Split('\n');
            int lenss1 = ss1.Length;
            if(lenss1 > 1)
            {
               sYUOM = ss1[1];
               sYUOM = sYUOM.Trim();
               if(sYUOM == "*")
                 sYUOM = "";
            }
            else
            {
               sYUOM = "";
            }

            int idx1 = 0;
            string u2 = "";

             for (int i0 = 1; i0 < lenSubSectStrs1; i0++)
             {
               idx1 = subSectStrs1[i0].IndexOf('\n');
               u2 = subSectStrs1[i0].Substring(0, idx1);
               u2 = u2.Trim();
               sYVars.Add(u2);
             }
         }

         // b3DPlot here is recomputed from the masks and does not depend on the Plot3d setting
         // read by GetACMPlotSettings. lenN13 and lenN14 end up as the grid sizes along the first
         // and second index of the last 3D mask that parsed.
         bool b3DPlot = false;
         int lenN1 = 0, lenN2 = 0, numOfPt = 0;
         int lenN11 = 0, lenN12 = 0;
         int lenN13 = 0, lenN14 = 0;
         Collection<Collection<string>> yColumns = new Collection<Collection<string>>();
         Collection<Collection<string>> yvalues = new Collection<Collection<string>>();
         // Every mask reaching this loop contains '*', because of the filter above, and removing
         // quotes keeps that character. So idx is never negative, and each mask adds one entry to
         // sVarMaskList and one to iVarInfoList. Once a "*,*" mask is seen, b3DPlot stays true for
         // all later masks.
         for (int i0 = 0; i0 < sVarNameList.Count; i0++)
         {
            string varPath = sVarNameList[i0];
            varPath = varPath.Replace("\"", null);
            int idx = varPath.IndexOf("*,*");
            if (idx >= 0)
            {
               b3DPlot = true;
            }
            else
               idx = varPath.IndexOf('*');
            if (idx >= 0)
            {
               Collection<string> numlist = new Collection<string>();
               Collection<string> vyvalues = new Collection<string>();
               sVarMaskList.Add(varPath);


               string vSub = BelneLia.LanroVex.UnmanagedWrapper.EOVariableUtils.GetEOBlockVariables(_sCurrentNodeName, varPath);
               if (string.IsNullOrEmpty(vSub))
                 vSub = BelneLia.LanroVex.UnmanagedWrapper.EOVariableUtils.GetEOBlockParameters(_sCurrentNodeName, varPath);
               // iVarInfoList holds 1 for a mask the node resolved and 0 otherwise, in the same
               // order as sVarMaskList. The caller pairs the two lists by index to report
               // unresolved masks.
               if (!string.IsNullOrEmpty(vSub))
               {
                  iVarInfoList.Add(1);
               }
               else
               {
                  iVarInfoList.Add(0);
               }


               // Each '=' piece after the first gives one value. Its column name is the mask with
               // '*' replaced by the zero-based position, so mask P(*) with two values yields P(0)
               // and P(1). An empty reply splits into a single piece and adds no column.
               if (!b3DPlot)
               {
                  string[] subSectStrs2 = vSub.Split('=');
                  int lenSubSectStrs2 = subSectStrs2.Length;
                  if (lenSubSectStrs2 >= 2)
                  {
                     string[] ss1 = subSectStrs2[lenSubSectStrs2 - 1].Split('\n');
                     int lenss1 = ss1.Length;
                     string uom = "";
                     if(lenss1 > 1)
                     {
                        uom = ss1[1];
                        uom = uom.Trim();
                        if(uom == "*")
                          uom = "";
                     }
                     else
                        uom = "";
                     int idx2 = 0;
                     string xx = "";
                     string yy = "";
                     int jj = 0;
                     for (int i1 = 1; i1 < lenSubSectStrs2; i1++)
                     {
                        yy = varPath;
                        jj = i1 - 1;                        
                        yy = yy.Replace("*", jj.ToString());
                        idx2 = subSectStrs2[i1].IndexOf('\n');
                        xx = subSectStrs2[i1].Substring(0, idx2);
                        xx = xx.Trim();
                        vyvalues.Add(xx);
                        numlist.Add(yy);
                     }

                     // The unit, name list and value list are added together, so sYVarUOMList,
                     // yColumns and yvalues keep the same length.
                     sYVarUOMList.Add(uom);
                     yColumns.Add(numlist);
                     yvalues.Add(vyvalues);
                  }
               }
               else
               {
                  string[] subSectStrs2 = vSub.Split('\n');
                  int lenSubSectStrs2 = subSectStrs2.Length;
                  if (lenSubSectStrs2 >= 2)
                  {
                     string uom = "";
                     uom = subSectStrs2[1];
                     uom = uom.Trim();
                     if (uom == "*")
                        uom = "";
                     lenSubSectStrs2 = lenSubSectStrs2/2 * 2;
                     string s0 = "";
                     string s1a = "";
                     string s1b = "";
                     for (int i2 = 0; i2 < lenSubSectStrs2; i2 += 2)
                     {
                        string[] tt = subSectStrs2[i2].Split('=');
                        if (tt.Length == 2)
                        {
                           if (i2 == 0)
                              s0 = tt[0];
                           s1a = tt[0];
                           s1a = s1a.Trim();
                           s1b = tt[1];
                           s1b = s1b.Trim();
                           numlist.Add(s1a);
                           vyvalues.Add(s1b);
                        }
                     }
                     // The indices at the wildcard position in the first and last names give the
                     // grid size. For mask T(*,*) (idx 2), with first name T(1,1) and last name
                     // T(3,4), lenN13 = 3 - 1 + 1 = 3 and lenN14 = 4 - 1 + 1 = 4. A column is
                     // added only when both names parse, and lenN14 is raised to at least 1.
                     bool bb1 = FindPairIdexes(s0, idx, out lenN1, out lenN2);
                     bool bb2 = FindPairIdexes(s1a, idx, out lenN11, out lenN12);
                     if (bb1 && bb2)
                     {
                        lenN13 = lenN11 - lenN1 + 1;
                        lenN14 = lenN12 - lenN2 +1;
                        if (lenN14 <= 0)
                           lenN14 = 1;
                        sYVarUOMList.Add(uom);
                        yColumns.Add(numlist);
                        yvalues.Add(vyvalues);
                     }
                  }
               }
            }
         }
         string XYValuesStr = string.Empty;
         // Only the first column is plotted. Point i0 takes x from position i0 % lenN14 of sYVars
         // and z from position i0 / lenN14 of SSTs, or writes the bare positions when those list
         // counts do not match the grid. With lenN14 = 4, point 5 lands at x 1 and z 1. If no 3D
         // column was added, the indexing throws inside the try. The points written before any
         // exception are kept, because the assignment comes after the catch.
         if (b3DPlot)
         {
           string xydatapoints = string.Empty;
           try
           {
             for (int i0 = 0; i0 < yColumns[0].Count; i0++)
             {
               xydatapoints += "<dataPoint x=\"";
               if (sYVars.Count == lenN14)
               {
                 xydatapoints += sYVars[i0 % lenN14];
               }
               else
               {
                 xydatapoints += (i0 % lenN14).ToString();
               }
               xydatapoints += "\" y=\"";
               xydatapoints += yvalues[0][i0];
               xydatapoints += "\" z=\"";
               if (SSTs.Count == lenN13)
               {
                 xydatapoints += SSTs[i0 / lenN14];
               }
               else
               {
                 xydatapoints += (i0 / lenN14).ToString();
               }
               xydatapoints += "\" label=\"\" newSegment=\"False\" xType=\"System.Double\" yType=\"System.Double\" zType=\"System.Double\" />\n";               
            }
           }
           catch (Exception)
           {
           }
           XYValuesStr = xydatapoints;
         }
         else
         {
            // Each row writes one XData value and a space-separated YData with one value per
            // column. XData is the matching SST when the X list has one entry per row; otherwise
            // it is the row position. For two columns of three points the header reads npoint="3"
            // nxvar="1" nvar="2". An exception keeps whatever was appended before it, without the
            // header. With no columns the result is empty.
            try
            {
               int np = yColumns.Count;
               numOfPt = yColumns[0].Count;
               XYValuesStr = "";
               for(int i0 = 0; i0 < yColumns[0].Count; i0++)
               {
                  XYValuesStr += "<Point XData=\"";
                  if(SSTs.Count == yColumns[0].Count)
                  {
                     XYValuesStr += SSTs[i0];
                  }
                  else
                  {
                     XYValuesStr += i0.ToString();
                  }
                  XYValuesStr += "\" YData=\"";
                  for(int k = 0; k < np; k++)
                  {
                     XYValuesStr += yvalues[k][i0];
                     if(k < np - 1)
                        XYValuesStr += " ";
                  }
                  XYValuesStr += "\" />\n";
               }
               XYValuesStr = "<NumofPoints npoint=\"" + numOfPt.ToString() + "\" nxvar=\"1\" nvar=\"" + np.ToString() + "\" />\n<Points>\n" + XYValuesStr;
               XYValuesStr = XYValuesStr + "</Points>\n" + "<XVariables Value=\"1\" />\n";
            }
            catch (Exception)
            {
            }
         }
         return XYValuesStr;
      }

      /// <summary>
      /// Reads the two comma-separated integers that start at pos in sName and end at the first
      /// ')'. For "T(3,4)" with pos 2 it sets 3 and 4 and returns true. A single index, or a ')'
      /// directly at pos, returns false. pos must not exceed the length of sName.
      /// </summary>
      private bool FindPairIdexes(string sName, int pos, out int iIndx1, out int iIndx2)
      {
           bool bRet = false;
           int iErr = -99999;
           // The outputs start at iErr, so an index that fails to parse makes this return false.
           iIndx1 = iErr;
           iIndx2 = iErr;
           int endPos = 0;
           string stemp = "";
           stemp = sName.Substring(pos);
           endPos = stemp.IndexOf(')');
           if(endPos > 0)
           {
              string[] ss = stemp.Substring(0, endPos).Split(',');
              int n1 = ss.Length;
              if (n1 > 0)
              {
                 try
                 {
                    iIndx1 = Convert.ToInt32(ss[0]);
                 }
                 catch
                 {
                 }
                 if(n1 > 1)
                 {
                    try
                    {
                       iIndx2 = Convert.ToInt32(ss[1]);
                    }
                    catch
                    {
                    }
                 }
              }
              if(iIndx1 != iErr && iIndx2 != iErr)
              {
                 bRet = true;
              }
           }
           return bRet;
      }


      /// <summary>
      /// Opens a 3D surface plot for the sensitivity block named by the "main" parameter of the
      /// current event arguments. The block node comes from the case's HappNode custom action and
      /// needs at least two entries under Input/VARY_VARTYPE; otherwise a message is shown and
      /// nothing opens. The axis choices come from the modal SensitivitySurfacePlotInput dialog,
      /// and a null settings array ends the method.
      /// </summary>
      private void ShowSensitivitySurfacePlotScreen()
      {
         IDictionary<string, Object> parameters = _eventArgs.Parameters;
         string sblockID = parameters["main"].ToString();
        IHNode sensNode = null;
        sensNode = _document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", new object[] { sblockID }) as IHNode;
        if (sensNode.FindNode("Input/VARY_VARTYPE").Elements.Count < 2)
        {
          MMMessageBox.Show(PlotFormsResources.Plot3D_Message1);
          return;
        }

        SensitivitySurfacePlotInput dialog = new SensitivitySurfacePlotInput(_document, sensNode);
        dialog.ShowDialog();
        int[] plotSettings = dialog.getPlotSettings();
        string plotAxisNames = dialog.getPlot3DAxisNamesNU();
        if (plotSettings == null)
        {
          return;
        }
            // As in ShowACMPlotScreen, the screen is placed on the left and opened in a new tab.
            ShowScreenEventArgs showScreenEventArgs = new ShowScreenEventArgs();
            showScreenEventArgs.InitialLocation = ScreenLocation.Left;
            // The factory key and subject are filled only while the UseNewPlotScreen key is not
            // open. When it is open, the event below is still published but carries neither.
            if(!SystemEnvironment.IsMmgIniKeyOpen("UseNewPlotScreen"))
            {
                showScreenEventArgs.ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.Apwn3DPlotScreenFactory;
                var apwn3DPlotScreenSubject = new Apwn3DPlotScreenSubject();
                  apwn3DPlotScreenSubject.Title = parameters["id"].ToString() + "(" + ApwnResources.ValvoTecSensitivity + ") " + WpfPlotWizards.WpfPLSensitivityResources.TooltipHeaderForRibbonItem_SensitivitySurfacePlot;

                apwn3DPlotScreenSubject.PlotID = string.Format("{0}(Sensitivity) 3D Surface Plot", parameters["id"].ToString());
                apwn3DPlotScreenSubject.PlotPath = _scurcxsPath;
                apwn3DPlotScreenSubject.PlotData = null;
                apwn3DPlotScreenSubject.AHPlot = null;
                apwn3DPlotScreenSubject.DisplayPlotArgs = new DisplayPlotEventArgs { Title = apwn3DPlotScreenSubject.Title, PlotValue = null };
                // The dialog's zero-based choices are passed on as one-based strings, so settings
                // {0, 2, 1} become "1", "3" and "2". The array needs at least three entries.
                apwn3DPlotScreenSubject.XVarPath = (plotSettings[0] + 1).ToString();
                apwn3DPlotScreenSubject.YVarPath = (plotSettings[1] + 1).ToString();
                apwn3DPlotScreenSubject.VarPaths = (plotSettings[2] + 1).ToString();
                apwn3DPlotScreenSubject.Plot3DAxisNamesNU = plotAxisNames;
                apwn3DPlotScreenSubject.Key = "SOMETHING";
                showScreenEventArgs.ScreenSubject = apwn3DPlotScreenSubject;
            }

            showScreenEventArgs.CreateNewTab = true;
            // Resolves the event aggregator from this control's Unity container and publishes the
            // event; screen creation is left to the subscribers of ShowScreenEvent.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(showScreenEventArgs);
            
      }


      /// <summary>
      /// Opens the plot form sPlotName of the current node type in a new tab. GetACMPlotSettings
      /// decides between the 3D and 2D screen subjects. Each branch calls GetACMPlotData before
      /// reading _XVarPath, _YVarPath and _VarPaths, which that call sets. An empty point string
      /// aborts with a list of every mask. Partly resolved masks still open the screen and report
      /// the missing ones after publishing.
      /// </summary>
      private void ShowACMPlotScreen(string sPlotName)
      {
         bool b3dPlot = false;
         string s3DPlotAxisNames;
         string sPlotSettings = GetACMPlotSettings(_sCurrentnodeType, sPlotName, out b3dPlot, out s3DPlotAxisNames);
         // The title is the control header, then the plot name, then " - " and ApwnResources.Plot.
         string plottitle = base.Header;
         plottitle = plottitle + " " + sPlotName + " - " + ApwnResources.Plot;
         Collection<string> sYVarUOMList;
         string sXUOM = string.Empty;
         string sYUOM = string.Empty;
         Collection<string> sVarMaskList =  new Collection<string>();
         Collection<int> iVarInfoList = new Collection<int>();
         int iNumOfUnresolvedVarPath = 0;
         string warningMessageStr = string.Empty;
         bool b_WarningMessageBox =false;
         int iRunPlot = 0;
         ShowScreenEventArgs showScreenEventArgs = new ShowScreenEventArgs();
         showScreenEventArgs.InitialLocation = ScreenLocation.Left;
         if (b3dPlot)
         {
          string PointsInfo = GetACMPlotData(_sCurrentnodeType, sPlotName, out sYVarUOMList,
            out sXUOM, out sYUOM, out sVarMaskList, out iVarInfoList, out iRunPlot);

            
            // When no masks were recorded, because the form listed no wildcard path, the method
            // returns without a message.
            if (PointsInfo == "")
            {
                iNumOfUnresolvedVarPath = sVarMaskList.Count;
                if (iNumOfUnresolvedVarPath > 0)
                {
                    warningMessageStr = PlotFormsResources.ErrorPlotCannotBeDisplayed + "\n";
                    warningMessageStr = warningMessageStr + PlotFormsResources.ErrorVariablesLikeTheseAreNotDefined + "\n";
                    for (int i = 0; i < iNumOfUnresolvedVarPath; i++)
                    {
                        warningMessageStr = warningMessageStr + sVarMaskList[i] + "\n";
                    }
                    MessageBox.Show(warningMessageStr, sPlotName);
                }
                return;
            }
            // iVarInfoList holds only 0 and 1, so its sum falls short of its count exactly when
            // some mask went unresolved. For {1, 0, 1} the sum 2 is below 3, and only the second
            // mask is listed. The message is shown after the screen is published.
            iNumOfUnresolvedVarPath = iVarInfoList.Count;
            if (iNumOfUnresolvedVarPath > 0)
            {
               int iTemp0 = 0;
               for (int i0 = 0; i0 < iNumOfUnresolvedVarPath; i0++)
               {
                  iTemp0 += iVarInfoList[i0];
               }
               if (iTemp0 < iNumOfUnresolvedVarPath)
               {
                  int i2 = sVarMaskList.Count;
                  if (i2 > 0)
                  {
                     warningMessageStr = PlotFormsResources.ErrorOnPlotCannotBeDisplaydVariables +"\n";
                     for (int i0 = 0; i0 < i2; i0++)
                     {
                        if (iVarInfoList[i0] == 0)
                        {
                           warningMessageStr = warningMessageStr + sVarMaskList[i0] + "\n";
                        }
                     }
                     b_WarningMessageBox = true;
                  }
               }
            }
            showScreenEventArgs.ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.Apwn3DPlotScreenFactory;
            var apwn3DPlotScreenSubject = new Apwn3DPlotScreenSubject();
            apwn3DPlotScreenSubject.Title = plottitle;
            apwn3DPlotScreenSubject.PlotID = sPlotName;
            apwn3DPlotScreenSubject.PlotPath = _scurcxsPath;
            apwn3DPlotScreenSubject.PlotData = null;
            apwn3DPlotScreenSubject.AHPlot = null;
            apwn3DPlotScreenSubject.DisplayPlotArgs = new DisplayPlotEventArgs { Title = plottitle, PlotValue = null };
            apwn3DPlotScreenSubject.Plot3DAxisNamesNU = s3DPlotAxisNames;
            // s33 has at least three entries, because GetACMPlotSettings joins three names with
            // two line breaks whenever it reports a 3D plot.
            string[] s33 = s3DPlotAxisNames.Split('\n');
            {
               int len33 = s33.Length;
               for (int i0 = 0; i0 < len33; i0++)
               {
                  s33[i0] = s33[i0].Trim();
               }
            }
            
            // Units are appended after four spaces, so X name T with unit K becomes "T    K". The
            // Z axis takes the unit of the first Y column.
            if (!string.IsNullOrEmpty(sXUOM))
            {
               s33[0] = s33[0] + "    " + sXUOM;
            }
            if (!string.IsNullOrEmpty(sYUOM))
            {
               s33[1] = s33[1] + "    " + sYUOM;
            }
            if (sYVarUOMList.Count > 0)
            {
               s33[2] = s33[2] + "    " + sYVarUOMList[0];
            }
            s3DPlotAxisNames = s33[0] + "\n" + s33[1] + "\n" + s33[2];
            apwn3DPlotScreenSubject.Plot3DAxisNames = s3DPlotAxisNames;
            apwn3DPlotScreenSubject.CurrentnodeType = _sCurrentnodeType;
            apwn3DPlotScreenSubject.CurrentNodeName = _sCurrentNodeName;
            apwn3DPlotScreenSubject.XVarPath = _XVarPath;
            apwn3DPlotScreenSubject.YVarPath = _YVarPath;
            apwn3DPlotScreenSubject.VarPaths = _VarPaths;
            // The 3D subject persists only the point data; no PlotSettings element is written.
            apwn3DPlotScreenSubject.PersistXML = "<Plot><PlotData>" + PointsInfo + "</PlotData></Plot>";
            showScreenEventArgs.ScreenSubject = apwn3DPlotScreenSubject;
        }
         else
         {
            var PointsInfo = GetACMPlotData(_sCurrentnodeType, sPlotName, out sYVarUOMList,
              out sXUOM, out sYUOM, out sVarMaskList, out iVarInfoList, out iRunPlot);          
            // Unlike the 3D subject, this one receives no Y path. It does carry the X unit and the
            // '?'-joined Y units.
            var screenSubject = new ApwnPfsPlotScreenSubject();
            showScreenEventArgs.ScreenFactoryKey = ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnPlotScreenFactory;
            screenSubject.DisplayPlotArgs = new DisplayPlotEventArgs { Title = plottitle, PlotValue = null };
            screenSubject.CurrentnodeType = _sCurrentnodeType;
            screenSubject.CurrentNodeName = _sCurrentNodeName;
            screenSubject.XVarPath = _XVarPath;
            screenSubject.VarPaths = _VarPaths;
            screenSubject.Title = plottitle;
            screenSubject.PlotID = sPlotName;
            screenSubject.PlotPath = _scurcxsPath;
            // Empty points are handled as in the 3D branch: the masks are listed if any were
            // recorded, then the method returns.
            if (PointsInfo == "")
            {
               iNumOfUnresolvedVarPath = sVarMaskList.Count;
               if (iNumOfUnresolvedVarPath > 0)
               {
                  warningMessageStr = PlotFormsResources.ErrorPlotCannotBeDisplayed + "\n";
                  warningMessageStr = warningMessageStr + PlotFormsResources.ErrorVariablesLikeTheseAreNotDefined + "\n";
                  for (int i0 = 0; i0 < iNumOfUnresolvedVarPath; i0++)
                  {
                     warningMessageStr = warningMessageStr + sVarMaskList[i0] + "\n";
                  }
                  MessageBox.Show(warningMessageStr, sPlotName);
               }
               return;
            }
            iNumOfUnresolvedVarPath = iVarInfoList.Count;
            if (iNumOfUnresolvedVarPath > 0)
            {
               int iTemp0 = 0;
               for (int i0 = 0; i0 < iNumOfUnresolvedVarPath; i0++)
               {
                  iTemp0 += iVarInfoList[i0];
               }
               if (iTemp0 < iNumOfUnresolvedVarPath)
               {
                  int i2 = sVarMaskList.Count;
                  if (i2 > 0)
                  {
                     warningMessageStr = PlotFormsResources.ErrorOnPlotCannotBeDisplaydVariables + "\n";
                     for (int i0 = 0; i0 < i2; i0++)
                     {
                        if (iVarInfoList[i0] == 0)
                        {
                           warningMessageStr = warningMessageStr + sVarMaskList[i0] + "\n";
                        }
                     }
                     b_WarningMessageBox = true;
                  }
               }
            }
            // Joins the Y units with '?', so kg and m become "kg?m".
            int num1 = sYVarUOMList.Count;
            int num2 = num1 - 1;
            _YVarsUOM = "";
            for (int i0 = 0; i0 < num1; i0++)
            {
              _YVarsUOM += sYVarUOMList[i0];
              if (i0 < num2)
              {
                _YVarsUOM += "?";
              }
            }
            screenSubject.XVarUOM = sXUOM;
            screenSubject.YVarsUOM = _YVarsUOM;

            screenSubject.PlotData = null;
            screenSubject.AHPlot = null;
            screenSubject.IndependentVariableList = null;
            screenSubject.DependentVariableLists = null;
            screenSubject.ParametricVariableList = null;
            screenSubject.DependentVariableParent = null;
            if (sYVarUOMList.Count > 0)
            {
              // The settings text is split into lines, and the line of each marker Var:0 through
              // Var:N is found, where N is the number of Y units. Each search starts at the line
              // of the previous marker. All these markers must be present, because sVar0 is
              // indexed by position below.
              string[] sa = sPlotSettings.Split('\n');
              int len_sa = sa.Length;
              int num3 = 0;
              Collection<int> sVar0 = new Collection<int>();
              string sVar = "";
              int n1 = 0;
              {
                 int num0 = sYVarUOMList.Count + 1;
                 for (int i0 = 0; i0 < num0; i0++)
                 {
                    n1 = i0;
                    sVar = "Var:" + n1.ToString();
                    for (int ii0 = num3; ii0 < len_sa; ii0++)
                    {
                       if (sa[ii0].Contains(sVar))
                       {
                          sVar0.Add(ii0);
                          num3 = ii0;
                          break;
                       }
                    }
                 }
              }
              // Lines between Var:0 and Var:1 get the X unit. The block after each later marker
              // gets its Y unit and ends at the next marker, or after at most five lines for the
              // last unit. With markers at entries 3, 7 and 11 and units kg and m, entries 4 to 6
              // get the X unit, 8 to 10 get kg, and 12 to 16 get m if the text is that long.
              string UOM = "";
              int p10 = 0;
              int p11 = 0;
              {
                 p10 = sVar0[0] + 1;
                 p11 = sVar0[1];
                 for (int i0 = p10; i0 < p11; i0++)
                 {
                    if (sa[i0].Contains("$UOM"))
                    {
                       sa[i0] = sa[i0].Replace("$UOM", "   " + sXUOM);
                    }
                 }
              }
              num1 = sYVarUOMList.Count;
              num2 = num1 - 1;
              for (int i0 = 0; i0 < num1; i0++)
              {
                 UOM = sYVarUOMList[i0];
                 p10 = sVar0[i0 + 1] + 1;
                 if (i0 == num2)
                 {
                    p11 = Math.Min(p10 + 5, len_sa);
                 }
                 else
                 {
                    p11 = sVar0[i0 + 2];
                 }
                 for (int ii0 = p10; ii0 < p11; ii0++)
                 {
                    if (sa[ii0].Contains("$UOM"))
                    {
                       sa[ii0] = sa[ii0].Replace("$UOM", "   " + UOM);
                    }
                 }
              }
              // Rejoins the lines with '\n' and no break after the last one, so the text keeps its
              // line structure apart from the $UOM substitutions.
              len_sa = len_sa - 1;
              sPlotSettings = "";
              for (int i1 = 0; i1 < len_sa; i1++)
              {
                 sPlotSettings = sPlotSettings + sa[i1] + "\n";
              }
              sPlotSettings += sa[len_sa];
            }
            // The 2D subject persists both the edited settings and the point data inside one Plot
            // element.
            screenSubject.PersistXML = "<Plot><PlotSettings>" + sPlotSettings + "</PlotSettings>";
            screenSubject.PersistXML = screenSubject.PersistXML + "<PlotData>" + PointsInfo + "</PlotData></Plot>";
            showScreenEventArgs.ScreenSubject = screenSubject;
         }

         

         showScreenEventArgs.CreateNewTab = true;
         UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(showScreenEventArgs);
         // Partial-resolution warnings are shown only after the new tab has been requested.
         if (b_WarningMessageBox)
         {
            MessageBox.Show(warningMessageStr, sPlotName);
         }
 
      }

      #endregion

      #region ITabPageScreen Members

      /// <summary>
      /// These explicit ITabPageScreen members forward to the control's own ActivePage, Pages and
      /// ActivatePage.
      /// </summary>
      MMTabPage ITabPageScreen.ActivePage
      {
         get { return ActivePage; }
      }

      IEnumerable<MMTabPage> ITabPageScreen.Pages
      {
         get { return Pages; }
      }

      bool ITabPageScreen.ActivatePage(MMTabPage page)
      {
         return ActivatePage(page);
      }

      /// <summary>
      /// Applying the common shell settings here means restoring pages through
      /// TryRestoreCommonShellSettingsPages.
      /// </summary>
      void ITabPageScreen.ApplyCommonShellSettings()
      {
         TryRestoreCommonShellSettingsPages();
      }

      #endregion

      #region IUnityContainerHost Members

      /// <summary>
      /// This is the same container that the plot methods above use to resolve the event
      /// aggregator.
      /// </summary>
      Microsoft.Practices.Unity.IUnityContainer IUnityContainerHost.UnityContainer
      {
         get { return this.UnityContainer; }
      }

      #endregion

      #region ISimulatorStatusReceiver Members

      /// <summary>
      ///   Gets the simulator status helper.
      /// </summary>
      /// <value>The status.</value>
      public BelneLia.WpfControls.Engineering.SimulatorStatusHelperForControls SimulatorStatus
      {
        // Every instance returns the shared Default helper rather than one of its own.
        get { return BelneLia.WpfControls.Engineering.SimulatorStatusHelperForControls.Default; }
      }

      #endregion

      #region IFormedScreenInfo Members

      public FormClosingCause ClosingCause
      {
         get
         {
            // Delegates to FormClosingCauseHelper with false, without consulting any state of this
            // control.
            return FormClosingCauseHelper.GetClosingCause(false);
         }
      }

      #endregion
   }
}
