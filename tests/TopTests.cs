/*
 * Tests the Python console's script runner and the units provider's wrapper around engine data
 * nodes. The console tests use reflection to send the console's writer and its Python runtime's
 * output to a StringWriter, so the echoed lines and the results can be checked. Node and Rows form
 * a minimal engine tree, with rows that can be inserted and removed, which the internal
 * HappDataNode wraps.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BelneLia.CydaRa.CxsViewModel.ViewDataV2;
using BelneLia.LanroVex;
using BelneLia.LanroVex.Happ;
using Xunit;

namespace Tests
{
    public class TopTests
    {
        [Fact]
        public void ConsoleRunsAScriptLineByLineAndABracedBlockAsOnePiece()
        {
            var script = Path.GetTempFileName();
            // A block in braces spans two lines, a blank line follows, and the last line uses an
            // undefined name, so the script ends with an error.
            File.WriteAllLines(script, new[] { "{def twice(a):", "    return 2 * a}", "", "y = twice(21)", "print(y)", "z = y + missing" });
            using (var console = new ConsoleModel())
            {
                // The console's writer is its output box's; a plain writer takes its place here,
                // and Python's output reaches it through the console's own stream, as SetupIO sets it.
                var output = new StringWriter();
                // _writer is private, so it is replaced by reflection.
                typeof(ConsoleModel).GetField("_writer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(console, output);
                var runtime = (Microsoft.Scripting.Hosting.ScriptRuntime)typeof(ConsoleModel).GetField("_pythonRuntime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(console);
                var stream = (Stream)System.Activator.CreateInstance(typeof(ConsoleModel).Assembly.GetType("BelneLia.LanroVex.ConsoleWriterStream", true), output);
                // Standard output and error output both go to the same StringWriter.
                runtime.IO.SetOutput(stream, output);
                runtime.IO.SetErrorOutput(stream, output);

                // The run still reports success although its last line fails, and the error's text
                // appears in the output (checked at 561).
                Assert.True(console.RunScript(script));

                Assert.False(console.ScriptRunning);
                string text = output.ToString();
                // The braced block is echoed once, with one ">>> " prompt and without its braces.
                Assert.Contains(">>> def twice(a):\r\n    return 2 * a\r\n", text);
                Assert.Contains(">>> y = twice(21)", text);
                Assert.Contains(">>> print(y)\r\n42", text);
                // ">>> z = y + missing" is 19 characters long, so the search starts 20 characters
                // after the line begins, just past the echo, and the error that follows must name
                // "missing".
                Assert.Contains("missing", text.Substring(text.IndexOf(">>> z = y + missing") + 20));
            }
            File.Delete(script);
            using (var console = new ConsoleModel())
            {
                // Once the file has been deleted, the run fails and the console reports the path
                // it could not open.
                Assert.False(console.RunScript(script));
                Assert.Contains("Cannot open file: " + script, console.CommandOutput);
            }
        }

        [Fact]
        public void ConsoleTakesASaveCommandWithoutAFileNameAndKeepsAStatementContinuedOverSeveralLines()
        {
            var script = Path.GetTempFileName();
            // "wss" and "wsc" are given with no file name, and each "... " line continues the
            // tuple that starts on the line above it.
            File.WriteAllLines(script, new[] { "wss", "wsc", "x = (1,", "... 2,", "... 3)", "print(x)" });
            using (var console = new ConsoleModel())
            {
                var output = new StringWriter();
                typeof(ConsoleModel).GetField("_writer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(console, output);
                var runtime = (Microsoft.Scripting.Hosting.ScriptRuntime)typeof(ConsoleModel).GetField("_pythonRuntime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(console);
                var stream = (Stream)System.Activator.CreateInstance(typeof(ConsoleModel).Assembly.GetType("BelneLia.LanroVex.ConsoleWriterStream", true), output);
                runtime.IO.SetOutput(stream, output);

                Assert.True(console.RunScript(script));

                // The continued lines run as one statement, so the whole tuple is printed.
                Assert.Contains(">>> print(x)\r\n(1, 2, 3)", output.ToString());
            }
            File.Delete(script);
        }

        /// <summary>
        /// Only the name, the value and the row list matter here; the attribute members return null
        /// or do nothing.
        /// </summary>
        private class Node : IHNode
        {
            public readonly Rows Rows = new Rows();

            public Node(string name) { Name = name; }

            public IHNodeCol Elements { get { return Rows; } }

            public dynamic Value { get; set; }

            public string Name { get; set; }

            public IHNodeAttributeValues AttributeValue { get { return null; } }

            public object get_AttributeValue(int attrNumber, object location = null) { return null; }

            public dynamic get_AttributeValue(IHNodeAttribute attribute) { return null; }

            public void set_AttributeValue(short attrNumber, object location, object value) { }

            public object get_Value(object location) { return Value; }

            public void set_Value(object location, object value) { Value = value; }

            public void Reconcile(int code) { }

            public void Clear() { }

            public void Export(string fileName) { }

            public IHNode FindNode(string path) { return null; }
        }

        /// <summary>
        /// The indexers cast their location to an int index, and InsertRow ignores the dimension
        /// and names the new node "row" followed by its index.
        /// </summary>
        private class Rows : List<IHNode>, IHNodeCol
        {
            IHNode IHNodeCol.this[object location] { get { return this[(int)location]; } }

            dynamic IHNodeCol.this[object location1, object location2, object location3, object location4, object location5] { get { return this[(int)location1]; } }

            public void InsertRow(int dimension, int location) { Insert(location, new Node("row" + location)); }

            public void RemoveRow(int dimension, int location) { RemoveAt(location); }

            public void Reorder(int dimension) { }

            public string GetItem(object index, object location1, object location2, object location3, object location4, object location5) { return this[(int)index].Name; }
        }

        [Fact]
        public void UnitsProviderDataNodeAddsAndRemovesRowsOfTheEngineNode()
        {
            var source = new Node("FLOW");
            source.Rows.Add(new Node("A"));
            source.Rows.Add(new Node("B"));
            // HappDataNode is internal, so it is created by reflection around the engine node.
            var type = typeof(ConsoleModel).Assembly.GetType("BelneLia.LanroVex.Modules.UnitsProvider.HappDataNode", true);
            var node = (IHappDataNode)System.Activator.CreateInstance(type, source);

            // The wrapper's name writes straight through to the engine node.
            node.Name = "FLOW2";
            Assert.Equal("FLOW2", source.Name);
            Assert.Equal(new[] { "A", "B" }, GetNames(node.Children));

            // The new child is inserted after the two that exist, at index 2, so it is named
            // "row2".
            var added = node.AppendNewChild();
            Assert.Equal("row2", added.Name);
            Assert.Equal(3, node.ChildrenCount);

            // Index 5 is past the three children and leaves them as they are, with no exception;
            // index 0 removes "A".
            node.RemoveChild(5);
            node.RemoveChild(0);
            Assert.Equal(new[] { "B", "row2" }, GetNames(node.Children));

            // Node.Clear does nothing, so the children can only have been removed through the Rows
            // collection.
            node.ClearChildren();
            Assert.Equal(0, node.ChildrenCount);
        }

        /// <summary>
        /// Collects the names in the order the children are listed.
        /// </summary>
        private static List<string> GetNames(IEnumerable<IHappDataNode> nodes)
        {
            var names = new List<string>();
            foreach (var n in nodes)
                names.Add(n.Name);
            return names;
        }
    }
}
