/*
 * Reads the line-based PFS layout text stored for each hierarchy level and writes it into the ADS
 * flowsheet records as PfsBlock and PfsStream graphics. ConvertPFSVDataToADS walks the top
 * flowsheet and, recursively, every block's Simulation sub-flowsheet while building a dotted
 * hierarchy name. ConvertPFSVData fetches the text for that name and hands each matching BLOCK or
 * STREAM section to the block or stream parser. The tokenizer helpers share a line string and a
 * position passed by ref, which they advance past what they read. Separate entry points report
 * whether graphics already exist and register blocks for change notification.
 */
using BelneLia.Adb.Acs;
using BelneLia.Adb.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneLia.LanroVex.UnmanagedWrapper;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Xml;
using System.Windows;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    internal static class PFSVDataConverter
    {
        /// <summary>
        /// Returns the length of word when line starts with it, so the result doubles as the
        /// position just past the keyword, and 0 otherwise. line must not be null; callers pass
        /// lines straight from ReadLine.
        /// </summary>
        internal static int MatchLine(string line, string word)
        {
            if (!line.StartsWith(word))
            {
                return 0;
            }
            return word.Length;
        }

        /// <summary>
        /// Searches from start onward and returns the position just past word, or 0 when absent,
        /// e.g. FindLine("a Scale 2", 0, "Scale") gives 2 + 5 = 7.
        /// </summary>
        internal static int FindLine(string line, int start, string word)
        {
            int index;
            index = line.Substring(start).IndexOf(word);
            if (index < 0)
            {
                return 0;
            }
            return start + index + word.Length;
        }

        /// <summary>
        /// Returns the next token, reading further lines whenever the current one is used up and
        /// resetting pos to 0 for each. It returns an empty string at end of stream, and an empty
        /// quoted token is skipped like blank space.
        /// </summary>
        internal static string NextWord(StreamReader sr, ref string line, ref int pos)
        {
            string word;
            while (true)
            {
                word = GetString(line, ref pos);
                if (word != "")
                {
                    break;
                }
                line = sr.ReadLine();
                if (line == null)
                {
                    return "";
                }
                pos = 0;
            }
            return word;
        }

        /// <summary>
        /// Skips leading spaces, then parses the run of non-space characters and leaves pos after
        /// it. An empty run, e.g. at the end of the line, yields 0, while a non-numeric run makes
        /// int.Parse throw. Only spaces separate tokens, so a tab becomes part of one.
        /// </summary>
        internal static int GetInt(string line, ref int pos)
        {
            int len;
            while (pos < line.Length && line[pos] == ' ')
            {
                pos++;
            }
            len = pos;
            while (pos < line.Length && line[pos] != ' ')
            {
                pos++;
            }
            if (pos <= len)
            {
                return 0;
            }
            return int.Parse(line.Substring(len, pos - len));
        }

        /// <summary>
        /// Scans like GetInt, but an empty run is passed to float.Parse, which throws.
        /// InvariantCulture makes the dot the decimal separator under any system locale, so "1.5"
        /// reads as 1.5.
        /// </summary>
        internal static float GetFloat(string line, ref int pos)
        {
            int len;
            while (pos < line.Length && line[pos] == ' ')
            {
                pos++;
            }
            len = pos;
            while (pos < line.Length && line[pos] != ' ')
            {
                pos++;
            }
            return float.Parse(line.Substring(len, pos - len), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads either a double-quoted token, which may hold spaces and is returned without its
        /// quotes, or a space-delimited one. Example: on ICON: "BLOCK 1" x with pos 5, it skips to
        /// the quote at 6, scans to the closing quote at 14, returns BLOCK 1 and leaves pos at 15.
        /// It returns an empty string when only spaces remain.
        /// </summary>
        internal static string GetString(string line, ref int pos)
        {
            int end;
            while (pos < line.Length && line[pos] == ' ')
            {
                pos++;
            }
            if (pos == line.Length)
            {
                return "";
            }
            end = pos;
            if (line[pos] == '"')
            {
                end = ++pos;
                while (pos < line.Length && line[pos] != '"')
                {
                    pos++;
                }
                pos++;
                return line.Substring(end, pos - end - 1);
            }
            while (pos < line.Length && line[pos] != ' ')
            {
                pos++;
            }
            return line.Substring(end, pos - end);
        }

        /// <summary>
        /// Returns true as soon as any block of the top-level flowsheet has a PfsBlock record,
        /// otherwise true if any stream has a PfsStream record. It returns false when the top
        /// record has no flowsheet, and blocks inside sub-flowsheets are not examined.
        /// </summary>
        public static bool CheckADSForPFSData(IAdbTop top)
        {
            bool bPFSblockAvailable;
            int nObjects;
            AcsFlowsheet flow;
            AcsBlock block;
            AcsStream stream;

            bPFSblockAvailable = false;
            flow = new AcsTopRecord(top.TopRecord()).Flowsheet;
            if (flow == null)
            {
                return false;
            }
            //block
            nObjects = flow.Blocks.Length;
            for (int i = 0; i < nObjects; i++)
            {
                block = flow.Blocks.ValueAtLocation(i);
                if (block.PfsBlock.Record != null)
                {
                    bPFSblockAvailable = true;
                    break;
                }
            }

            if (bPFSblockAvailable)
            {
                return true;
            }

            //stream
            nObjects = flow.Streams.Length;
            for (int i = 0; i < nObjects; i++)
            {
                stream = flow.Streams.ValueAtLocation(i);
                if (stream.PfsStream.Record != null)
                {
                    bPFSblockAvailable = true;
                    break;
                }
            }
            return bPFSblockAvailable;
        }

        // Search the flowsheet found at the given hierarchy path
        public static bool CheckADSForPFSData(IAdbTop top, String hierarchyName)
        {
            bool bPFSblockAvailable;
            int nObjects;
            AcsFlowsheet flow;
            AcsBlock block;
            AcsStream stream;

            bPFSblockAvailable = false;
            // A path whose block or Simulation sub-flowsheet is missing at any level resolves to
            // null and yields false.
            flow = GetADSFlowsheet(top, hierarchyName);
            if (flow == null)
            {
                return false;
            }

            //block
            nObjects = flow.Blocks.Length;
            for (int i = 0; i < nObjects; i++)
            {
                block = flow.Blocks.ValueAtLocation(i);
                if (block.PfsBlock.Record != null)
                {
                    bPFSblockAvailable = true;
                    break;
                }
            }

            if (bPFSblockAvailable)
            {
                return true;
            }

            //stream
            nObjects = flow.Streams.Length;
            for (int i = 0; i < nObjects; i++)
            {
                stream = flow.Streams.ValueAtLocation(i);
                if (stream.PfsStream.Record != null)
                {
                    bPFSblockAvailable = true;
                    break;
                }
            }
            return bPFSblockAvailable;
        }

        /// <summary>
        /// Works depth-first, converting this level before recursing into each block's
        /// sub-flowsheet registered under the ID Simulation. A null flow stands for the top
        /// flowsheet, and the process stops quietly if the top record has none.
        /// </summary>
        public static void ConvertPFSVDataToADS(IAdbTop top, AcsFlowsheet flow, string hierarchyName)
        {
            if (flow == null)
            {
                if ((flow = new AcsTopRecord(top.TopRecord()).Flowsheet) == null)
                {
                    return;
                }
            }
            ConvertPFSVData(top, flow, hierarchyName);
            //sub flowsheet
            for (int i = 0; i < flow.Blocks.Length; i++)
            {
                AcsBlock block = flow.Blocks.ValueAtLocation(i);
                for (int j = 0; j < block.SubFlowsheets.Length; j++)
                {
                    if (block.SubFlowsheets.IDAtLocation(j) == "Simulation")
                    {
                        AcsFlowsheet subFlow = block.SubFlowsheets.ValueAtLocation(j);
                        // The name grows one block ID per level: block s12 at top gives s12, and
                        // its inner block s3 gives s12.s3, the same dotted form GetADSFlowsheet
                        // walks.
                        string hierarchyNameNew = string.IsNullOrEmpty (hierarchyName) ? block.ID : hierarchyName + "." + block.ID;
                        ConvertPFSVDataToADS(top, subFlow, hierarchyNameNew);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when flow is null or no text exists for the hierarchy name. The text must
        /// open with a "# of PFS Objects = N" line, and nothing else is parsed without it.
        /// </summary>
        public static void ConvertPFSVData(IAdbTop top, AcsFlowsheet flow, string hierarchyName)
        {
            if (flow == null)
            {
                return;
            }
            string pfsBlockData = MMPFSHelper.GetHierarchyModelPFSVData(hierarchyName);
            if (pfsBlockData == null || pfsBlockData == string.Empty)
            {
                return;
            }
            // Encoding.ASCII turns any non-ASCII character in the text into a question mark before
            // parsing.
            StreamReader sr = new StreamReader (new MemoryStream(Encoding.ASCII.GetBytes(pfsBlockData)));
            // Icon definitions come from the APlusIcons.xml resource embedded in the pfslib
            // assembly. AddPfsBlock queries it under the y prefix registered below.
            StreamReader streamIcondoc = new StreamReader(Assembly.GetAssembly(typeof(pfslib.Flowsheet)).GetManifestResourceStream("pfslib.APlusIcons.xml"));
            XmlDocument icondoc = new XmlDocument();
            icondoc.Load(streamIcondoc);
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(icondoc.NameTable);
            nsMgr.AddNamespace("y", "http://localhost/pfs");
            string line;
            int pos;
            int nObjects;
            bool bGetPFSBlockLineRead = false;

            string header = "# of PFS Objects = ";
            line = sr.ReadLine();
            if ((pos = MatchLine(line, header)) > 0)
            {
                nObjects = GetInt(line, ref pos);
                // Only the first nObjects sections, plus any SIZE line, are processed, and later
                // sections are ignored.
                for (int j = 0; j < nObjects; j++)
                {
                    // Once an object has been parsed, the next object's first line
                    // has already been read.
                    if (!bGetPFSBlockLineRead)
                    {
                        line = sr.ReadLine();
                    }

                    // A SIZE line can appear only before the first section, because the skip-ahead
                    // loop never stops on it. Its four numbers are read and discarded, and
                    // nObjects is raised by one so the line does not use up an object slot.
                    if ((pos = MatchLine(line, "SIZE")) > 0)
                    {
                        GetFloat(line, ref pos);
                        GetFloat(line, ref pos);
                        GetFloat(line, ref pos);
                        GetFloat(line, ref pos);
                        nObjects++;
                        continue;
                    }
                    // For BLOCK and STREAM sections the next line must be ID: followed by the id.
                    // A section whose id has no record in this flowsheet is left unparsed and
                    // passed over by the skip-ahead.
                    if ((pos = MatchLine(line, "BLOCK")) > 0)
                    {
                        line = sr.ReadLine();
                        if ((pos = MatchLine(line, "ID:")) > 0)
                        {
                            string sId = GetString(line, ref pos);
                            AcsBlock block = SearchBlock(flow, sId);
                            if (block != null)
                            {
                                // The block parser reads from the same reader, so the skip-ahead
                                // resumes after whatever lines it consumed.
                                AddPfsBlock(top, icondoc, nsMgr, block, sr);
                            }
                        }
                    }
                    else if ((pos = MatchLine(line, "STREAM")) > 0)
                    {
                        line = sr.ReadLine();
                        if ((pos = MatchLine(line, "ID:")) > 0)
                        {
                            string sId = GetString(line, ref pos);
                            AcsStream stream = SearchStream(flow, sId);
                            if (stream != null)
                            {
                                AddPfsStream(top, stream, sr);
                            }
                        }
                    }
                    else
                    {
                        // Any other keyword, such as VIEWPORT or GROUP, is stepped past before
                        // skipping ahead.
                        line = sr.ReadLine();
                    }
                    // Skips ahead to the next recognised section keyword. A null line (end of
                    // text) ends the parse.
                    while (line != null && MatchLine(line, "# of PFS Objects") == 0 && MatchLine(line, "VIEWPORT") == 0 && MatchLine(line, "BLOCK") == 0 && MatchLine(line, "STREAM") == 0 && MatchLine(line, "GROUP") == 0 && MatchLine(line, "DISPLAY") == 0 && MatchLine(line, "TABLE") == 0 && MatchLine(line, "LEGEND") == 0 && MatchLine(line, "OLEOBJECT") == 0 && MatchLine(line, "AXOBJECT") == 0)
                    {
                        line = sr.ReadLine();
                    }
                    if (line == null)
                    {
                        break;
                    }
                    bGetPFSBlockLineRead = true;
                }
            }
        }

        // Go across the hierarchy and find the associated flowsheet object.  If hierarchyPath is empty,
        // the Flowsheet object will be returned
        public static AcsFlowsheet GetADSFlowsheet(IAdbTop top, string sHierarchyPath)
        {
            // Walks dotted path segments from the top flowsheet. Each segment must name a block in
            // the current flowsheet that owns a sub-flowsheet with the ID Simulation, and that
            // sub-flowsheet becomes current. For s12.s3 it finds block s12 at top, moves into its
            // Simulation flowsheet and then finds s3 there. sHierarchyPath must not be null.
            AcsFlowsheet flowsheet = new AcsTopRecord(top.TopRecord()).Flowsheet;
            bool keepGoing = (sHierarchyPath.Length == 0);
            string remainingPath = sHierarchyPath;

            while (remainingPath.Length > 0)
            {
                int index = -1;
                string blockId;
                // Each segment must find its own Simulation flowsheet.
                keepGoing = false;

                // Find the next segment of the hierarchy path
                index = remainingPath.IndexOf('.');
                if (index >= 0)
                {
                    blockId = remainingPath.Substring(0, index);
                    remainingPath = remainingPath.Substring(index + 1);
                }
                else
                {
                    blockId = remainingPath;
                    remainingPath = string.Empty;
                }

                // Search for a block record underneath this flowsheet that matches
                // the segment just extracted from the hierarchy path
                for (int i = 0; i < flowsheet.Blocks.Length; i++)
                {
                    AcsBlock block = flowsheet.Blocks.ValueAtLocation(i);
                    if (block.ID == blockId)
                    {
                        // If we found the matching block, go underneath it and
                        //  find its Simulation flowsheet
                        for (int j = 0; j < block.SubFlowsheets.Length; j++)
                        {
                            if (block.SubFlowsheets.IDAtLocation(j) == "Simulation")
                            {
                                flowsheet = block.SubFlowsheets.ValueAtLocation(j);
                                keepGoing = true;
                                break;
                            }
                        }

                        // Whether the Simulation flowsheet is found or not, we're done with
                        //  search of this block.
                        break;
                    }
                }

                // Start new search if remainingPath is not empty, unless this level was not found
                if (!keepGoing)
                {
                    break;
                }
            }

            if (!keepGoing)
            {
                // Somewhere along the line the ACS flowsheet for the next level could not be found
                return null;
            }

            return flowsheet;
        }

        /// <summary>
        /// Linear scan returning the first block whose ID compares equal to sID, or null.
        /// String.CompareTo uses the current culture, not an ordinal comparison.
        /// </summary>
        private static AcsBlock SearchBlock(AcsFlowsheet flow, String sID)
        {
            int nObjects;
            AcsBlock block;
            nObjects = flow.Blocks.Length;
            for (int i = 0; i < nObjects; i++)
            {
                block = flow.Blocks.ValueAtLocation(i);
                if (sID.CompareTo(block.ID) == 0)
                {
                    return block;
                }
            }
            return null;
        }
        /// <summary>
        /// Same lookup over the flowsheet's streams.
        /// </summary>
        private static AcsStream SearchStream(AcsFlowsheet flow, String sID)
        {
            int nObjects;
            AcsStream stream;
            nObjects = flow.Streams.Length;
            for (int i = 0; i < nObjects; i++)
            {
                stream = flow.Streams.ValueAtLocation(i);
                if (sID.CompareTo(stream.ID) == 0)
                {
                    return stream;
                }
            }
            return null;
        }
        /// <summary>
        /// Reads the lines that follow a block's ID line and stores position, label position and
        /// icon on the block as a new AcsPfsBlock. Each optional keyword advances the reader only
        /// when it matches, so a non-matching line is handed to the next check. The reads after the
        /// ICON and At checks are unconditional, so the layout assumes one line at each of those
        /// places.
        /// </summary>
        private static void AddPfsBlock(IAdbTop top, XmlDocument icondoc, XmlNamespaceManager nsMgr,
                                          AcsBlock block, StreamReader sr)
        {
            AcsPfsBlock pfs = new AcsPfsBlock(top);
            AcsCoordinate pos = new AcsCoordinate(top);
            AcsCoordinate labelPos = new AcsCoordinate(top);
            AcsIcon icon = new AcsIcon(top);

            // The icon model name is the object type in upper case with a leading AP removed, e.g.
            // apmixer becomes MIXER. The type must be at least two characters long for
            // Substring(0, 2).
            string migratedModelId = block.ObjectType();
            migratedModelId = migratedModelId.ToUpper();
            if (migratedModelId.Substring(0, 2) == "AP")
            {
                migratedModelId = migratedModelId.Substring(2);
            }
            icon.ModelName = migratedModelId;

            string line;
            int p;

            line = sr.ReadLine();

            if ((p = MatchLine(line, "Version:")) > 0)
            {
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "DisplayName:")) > 0)
            {
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "PSVBlock:")) > 0)
            {
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "ICON:")) > 0)
            {
                icon.IconName = GetString(line, ref p);
                // Finds y:Model by model name, then its y:Icon by icon name. If either is missing,
                // IconDefinition is left unset while IconName is still kept.
                XmlNode icon_elem = icondoc.DocumentElement.SelectSingleNode("y:Model[@name='" + migratedModelId + "']", nsMgr);
                if (icon_elem != null)
                {
                    XmlNode def_elem = icon_elem.SelectSingleNode("y:Icon[@name='" + icon.IconName + "']", nsMgr);
                    if (def_elem != null)
                    {
                        icon.IconDefinition = def_elem.InnerXml;
                    }
                }
            }
            line = sr.ReadLine();
            if ((p = MatchLine(line, "Flag")) > 0)
            {
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "Section")) > 0)
            { line = sr.ReadLine(); }
            // At is followed by two floats that become the block position; without it, pos is
            // stored as constructed.
            if ((p = MatchLine(line, "At")) > 0)
            {
                pos.X = GetFloat(line, ref p);
                pos.Y = GetFloat(line, ref p);
            }
            line = sr.ReadLine();

            if ((p = MatchLine(line, "Parent")) > 0)
            {
                line = sr.ReadLine();
            }
            // Without a Label At line, labelPos is stored as constructed.
            if ((p = MatchLine(line, "Label At")) > 0)
            {
                labelPos.X = GetFloat(line, ref p);
                labelPos.Y = GetFloat(line, ref p);
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "Annotation At")) > 0)
            {
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "Unplaced")) > 0)
            {
                line = sr.ReadLine();
            }
            // Reads a float used for both scales, skips one token, then reads the int stored as
            // Modifier: Scale 1.5 x 2 gives ScaleX = ScaleY = 1.5 and Modifier 2.
            if ((p = MatchLine(line, "Scale")) > 0)
            {
                icon.ScaleX = GetFloat(line, ref p);
                icon.ScaleY = icon.ScaleX;
                GetString(line, ref p);
                icon.Modifier = GetInt(line, ref p);
            }
            pfs.Position = pos;
            pfs.LabelPosition = labelPos;
            pfs.Icon = icon;
            block.PfsBlock = pfs;
        }

        /// <summary>
        /// Reads a stream section and stores position, label position, route points and source and
        /// sink connections on the stream as a new AcsPfsStream. A port takes its name from the
        /// stream's source or destination record only when that record exists. Directions default
        /// to r and l unless a t line overrides them.
        /// </summary>
        private static void AddPfsStream(IAdbTop top, AcsStream stream, StreamReader sr)
        {
            AcsIcon icon = new AcsIcon(top);
            AcsPfsStream pfs = new AcsPfsStream(top);
            AcsRoute route = new AcsRoute(top);
            AcsCoordinate pos = new AcsCoordinate(top);
            AcsCoordinate labelPos = new AcsCoordinate(top);
            AcsCoordinate src_off = new AcsCoordinate(top);
            AcsCoordinate dst_off = new AcsCoordinate(top);
            string src_dir = "r";
            string dst_dir = "l";
            AcsPfsConnection src_conn = new AcsPfsConnection(top);
            if (stream.Source.Record != null)
            {
                src_conn.IconPort = stream.Source.PortName;
            }
            AcsPfsConnection dst_conn = new AcsPfsConnection(top);
            if (stream.Destination.Record != null)
            {
                dst_conn.IconPort = stream.Destination.PortName;
            }
            // nrd counts the route records to read: 3 after a Version line or when no leading
            // keyword matches, 1 when the section starts with Label At or At. Only the first
            // record feeds the stored route.
            int nrd = 3;
            // version selects the record layout below: the first int of a Version line, -1 for a
            // leading Label At, and 0 otherwise.
            int version = 0, type = 0;
            String line;

            int p;
            line = sr.ReadLine();
            if ((p = MatchLine(line, "Version:")) > 0)
            {
                version = GetInt(line, ref p);//includes no LabelBlock version
                line = sr.ReadLine();
                // sequence line of old format:
                //          "Version:    2 1", "Label At" , "At" , "2 15:15:09  0 3"
                // 1st new format:
                //          "Version:    2 1", "At" , "2 15:15:09  0 3"
                // 2nd new format:
                //          "Version:    4 0", "Label At" , "At" , "2 15:15:09  3 0"
            }
            else if ((p = MatchLine(line, "Label At")) > 0)
            {
                // Discards the Label At line and the line after it without reading their values.
                version = -1;// for LanroVex 12.1
                nrd = 1;
                line = sr.ReadLine();
                line = sr.ReadLine();
            }
            else if ((p = MatchLine(line, "At")) > 0)
            {
                // The leading At line is discarded; with version 0 the position is taken later
                // from an r point.
                nrd = 1;
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "PSVStream:")) > 0)
            {
                line = sr.ReadLine(); //"PSVBlockName: CV-1"
            }
            if ((p = MatchLine(line, "PSVBlockName:")) > 0)
            {
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "PSVStreamName:")) > 0)
            {
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "Class ")) > 0)
            {
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "DisplayName:")) > 0)
            {
                GetString(line, ref p);
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "Flag")) > 0)
            {
                line = sr.ReadLine();
            }
            // Any number of Port lines are read token by token and discarded; Need lines below are
            // skipped the same way.
            while ((p = MatchLine(line, "Port")) > 0)
            {
                GetInt(line, ref p);
                GetString(line, ref p);
                GetString(line, ref p);
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "Unplaced")) > 0)
            {
                line = sr.ReadLine();
            }
            while ((p = MatchLine(line, "Need")) > 0)
            {
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "FLOWSHEET")) > 0)
            {
                string[] hf = new string[2] { "", "" };
                // The character at index 9 selects the form, so the line must be at least ten
                // characters long. For 2 or 3 an int comes first; 3 then has two names with *
                // turned into null, e.g. FLOWSHEET3 1 A * gives A and null. Other forms have one
                // name copied to both slots.
                char c = line[9];
                if (c == '2' || c == '3')
                {
                    p++;
                    GetInt(line, ref p);
                }
                hf[0] = GetString(line, ref p);
                if (c == '3')
                {
                    hf[1] = GetString(line, ref p);
                    for (int j = 0; j < 2; j++)
                    {
                        if (hf[j] == "*")
                        {
                            hf[j] = null;
                        }
                    }
                }
                else
                {
                    hf[1] = hf[0];
                }
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "STYLE")) > 0)
            {
                line = sr.ReadLine();
            }
            if ((p = MatchLine(line, "GLOBAL")) > 0)
            {
                line = sr.ReadLine();
            }
            // The third token becomes type. A type of 1 makes the destination side's r point set
            // the version 0 position, and a type of 0 keeps r points out of the first route.
            if ((p = MatchLine(line, "TYPE")) > 0)
            {
                GetInt(line, ref p);
                GetString(line, ref p);
                type = GetInt(line, ref p);
            }
            // For each record, version > 0 first reads an At line and version >= 0 reads a Label
            // At line, and values are kept only from the first record. Then come the source and
            // destination point lists.
            for (int j = 0; j < nrd; j++)
            {
                List<System.Windows.Point> points = new List<System.Windows.Point>();
                if (version >= 0)
                {
                    if (version > 0)
                    {
                        line = sr.ReadLine();
                        if ((p = MatchLine(line, "At")) > 0 && j == 0)
                        {
                            pos.X = GetFloat(line, ref p);
                            pos.Y = GetFloat(line, ref p);
                        }
                    }
                    line = sr.ReadLine();
                    if ((p = MatchLine(line, "Label At")) > 0 && j == 0)
                    {
                        labelPos.X = GetFloat(line, ref p);
                        labelPos.Y = GetFloat(line, ref p);
                    }
                }
                for (int side = 0; side < 2; side++)
                {
                    ///Read "Source" or "Destination" stream connection points
                    line = sr.ReadLine();
                    while (true)
                    {
                        line = sr.ReadLine();
                        char ch1 = line[0];
                        char ch2 = line[2];
                        p = 3;
                        float xx = GetFloat(line, ref p);
                        float yy = GetFloat(line, ref p);
                        if (version == 2 && ch1 != '$')
                        {
                            GetInt(line, ref p);
                        }
                        // $D sets the side's offset directly, while $C gives a connection index
                        // that is turned into a vertical offset.
                        if (ch1 == '$')
                        {
                            if (ch2 == '$')
                            {
                                break;
                            }
                            else if (ch2 == 'D') //Direction
                            {
                                if (side == 0)
                                {
                                    src_off.X = xx;
                                    src_off.Y = yy;
                                }
                                else
                                {
                                    dst_off.X = xx;
                                    dst_off.Y = yy;
                                }
                            }
                            else if (ch2 == 'C') //Connection ID. Deprecated after 11.2
                            {
                                // The 0.0001 keeps a float just below an integer from truncating
                                // down. Index 3 gives (3 / 2) * 0.1 = 0.1, index 4 gives -0.2 and
                                // index 1 gives 0, so odd indices go up and even ones down in 0.1
                                // steps. An index of 0 or less leaves the offset unchanged.
                                int ii = (int)(xx + 0.0001);
                                if (ii > 0)
                                {
                                    double vv = (ii / 2) * 0.1;
                                    if (ii % 2 == 0)
                                    {
                                        vv = -vv;
                                    }
                                    if (side == 0)
                                    {
                                        src_off.X = 0;
                                        src_off.Y = vv;
                                    }
                                    else
                                    {
                                        dst_off.X = 0;
                                        dst_off.Y = vv;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A t line sets the side's direction to its second code character.
                            if (ch1 == 't')
                            {
                                if (side == 0)
                                {
                                    src_dir = ch2.ToString();
                                }
                                else
                                {
                                    dst_dir = ch2.ToString();
                                }
                            }
                            // For version 0, the first record's r point sets the position: the
                            // source side's point normally, or the destination side's when type is
                            // 1.
                            if (version == 0 && j == 0 && ch1 == 'r')
                            {
                                if ((type == 1 && side == 1) || (type != 1 && side == 0))
                                {
                                    pos.X = xx;
                                    pos.Y = yy;
                                }
                            }
                            // With type 0, the first record's r points are left out of the route.
                            if (j == 0 && type == 0)
                            {
                                if (ch1 == 'r')
                                {
                                    continue; //skip the block connection
                                }
                            }
                            System.Windows.Point point = new System.Windows.Point(xx, yy);
                            // Source points are inserted at the front and destination points
                            // appended. Source a, b and destination c, d therefore give the route
                            // b, a, c, d.
                            if (side == 0)
                            {
                                points.Insert(0, point);
                            }
                            else
                            {
                                points.Add(point);
                            }
                        }
                    }
                }
                if (j <= 0) //Skip the label route
                {
                    // Overwrites the route's existing points in place, appends new coordinates
                    // when more points arrive, then trims surplus entries by removing at idx
                    // repeatedly. With 5 existing and 3 new points, indices 0 to 2 are overwritten
                    // and index 3 is removed twice.
                    int nSize = route.Points.Length;
                    int idx = 0;
                    foreach (System.Windows.Point point in points)
                    {
                        if ((++idx) > nSize)
                        {
                            AcsCoordinate _pos = new AcsCoordinate(top);
                            route.Points.Append(null, _pos);
                        }
                        route.Points.ValueAtLocation(idx - 1).X = point.X;
                        route.Points.ValueAtLocation(idx - 1).Y = point.Y;
                    }
                    if (nSize > idx)
                    {
                        for (int i = idx; i < nSize; i++)
                        {
                            route.Points.RemoveAtLocation(idx);
                        }
                    }
                    // Direction and offset go to a connection only when the stream has that end's
                    // record, the same condition that set the port name.
                    if (stream.Source.Record != null)
                    {
                        src_conn.Direction = src_dir;
                        src_conn.Offset = src_off;
                    }
                    if (stream.Destination.Record != null)
                    {
                        dst_conn.Direction = dst_dir;
                        dst_conn.Offset = dst_off;
                    }
                }
            }
            pfs.Position = pos;
            pfs.LabelPosition = labelPos;
            pfs.Icon = icon;
            pfs.Route = route;
            pfs.SourcePort = src_conn;
            pfs.SinkPort = dst_conn;
            stream.PfsStream = pfs;
        }

        /// <summary>
        /// Creates one PFSBlockManager per block of sheet, registers each for notifications against
        /// top and returns them in block order. Blocks inside sub-flowsheets are not included.
        /// </summary>
        public static List<PFSBlockManager> CreateBlocksList(IAdbTop top, AcsFlowsheet sheet)
        {
            List<PFSBlockManager> mgrs = new List<PFSBlockManager>();

            int count = sheet.Blocks.Length;
            for (int n = 0; n < count; n++)
            {
                PFSBlockManager mgr = new PFSBlockManager(sheet.Blocks.ValueAtLocation(n));
                mgr.AddToNotifyRequest(top);
                mgrs.Add(mgr);
            }

            return mgrs;
        }

    }
}
