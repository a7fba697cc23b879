/*
 * Evaluates a logic-gate circuit drawn as a diagram and builds its truth table. circuitCalculator
 * reads each node's "type|id" tag and checks its link counts. It records one string row per node,
 * with -15 marking every unset value, and hands the table to CircuitResultBuilder. There
 * FillResult evaluates each gate recursively from its sources and pushes every output into the
 * rows that consume it; the END row's output is the circuit's result. TruthTablePrepare reuses
 * that table: for every 0/1 combination of the START inputs it rewrites the START types, reruns
 * the evaluation and transposes the results into GeneratedTruthTable through static scratch
 * arrays. All state is static, so each run overwrites the tables of the previous one.
 */
using System;
using System.Windows.Forms;
using System.Data;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming;
using System.Drawing;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
   /// <summary>
   /// Type codes used throughout, as GetNodeName labels them: 0 AND, 1 NAND, 2 NOR, 3 NOT, 4 OR, 5
   /// XNOR, 6 XOR, 7 CIRCUIT, 8 START 0, 9 START 1, 10 END. The value -15 stands for "not set" in
   /// IDs, types, inputs and outputs.
   /// </summary>
   public class  clsBLL
    {
        #region Member

        /// <summary>
        /// Display grid that BuildReverseTable rebuilds on each TruthTablePrepare run. It has one
        /// label column followed by one column per input combination, one row per input and a final
        /// Result row.
        /// </summary>
        public static DataTable GeneratedTruthTable;
        /// <summary>
        /// The working table the last circuitCalculator run built from the diagram, one row per
        /// box; TruthTablePrepare takes it.
        /// </summary>
        public static DataTable TransactionTable;
        /// <summary>
        /// Transposed truth table held as characters. Row k holds input k's bit for each
        /// combination, and row inputsCounter holds the results. The 11 by 1024 size fits at most
        /// 10 input rows plus a result row across 2^10 = 1024 combinations. reverser writes it and
        /// BuildReverseTable reads it.
        /// </summary>
        public static char[,] tmpTruthTable = new char[11, 1024];
        /// <summary>
        /// Current bit of each input position while TruthTableBuilder recurses; slot k is input
        /// k+1. Slots past the current input count keep whatever was last stored there, which is -1
        /// after initializeTmpArray.
        /// </summary>
        private static int[] tmpArray = new int[10];
        #endregion

        #region static Methodes

        #region Build Needed Tables

        /// <summary>
        /// Column order is load-bearing: FillResult, DoBuild, UpdateCurrentOutputInOtherRecords,
        /// CircuitOutputFinder and TruthTablePrepare read columns 0 to 10 by index (0 FirstSourceID
        /// through 10 SecondInput). Inserting or reordering a column shifts every one of those
        /// reads. All columns are strings, so ints such as -15 are stored as text and parsed back
        /// with Convert.ToInt32.
        /// </summary>
        public static DataTable BuildTransactionTable()//Build The Transaction Table
        {
            DataTable ItemsTable = new DataTable();

            DataColumn FirstSourceID = new DataColumn();
            FirstSourceID.ColumnName = "FirstSourceID";
            FirstSourceID.DataType = System.Type.GetType("System.String");
            ItemsTable.Columns.Add(FirstSourceID);

            DataColumn SecondSourceID = new DataColumn();
            SecondSourceID.ColumnName = "SecondSourceID";
            SecondSourceID.DataType = System.Type.GetType("System.String");
            ItemsTable.Columns.Add(SecondSourceID);



            DataColumn FirstSourceType = new DataColumn();
            FirstSourceType.ColumnName = "FirstSourceType";
            FirstSourceType.DataType = System.Type.GetType("System.String");
            ItemsTable.Columns.Add(FirstSourceType);

            DataColumn SecondSourceType = new DataColumn();
            SecondSourceType.ColumnName = "SecondSourceType";
            SecondSourceType.DataType = System.Type.GetType("System.String");
            ItemsTable.Columns.Add(SecondSourceType);



            DataColumn DestinationID = new DataColumn();
            DestinationID.ColumnName = "DestinationID";
            DestinationID.DataType = System.Type.GetType("System.String");
            ItemsTable.Columns.Add(DestinationID);

            DataColumn DestinationType = new DataColumn();
            DestinationType.ColumnName = "DestinationType";
            DestinationType.DataType = System.Type.GetType("System.String");
            ItemsTable.Columns.Add(DestinationType);

            DataColumn CurrentID = new DataColumn();
            CurrentID.ColumnName = "CurrentID";
            CurrentID.DataType = System.Type.GetType("System.String");
            ItemsTable.Columns.Add(CurrentID);

            DataColumn CurrentType = new DataColumn();
            CurrentType.ColumnName = "CurrentType";
            CurrentType.DataType = System.Type.GetType("System.String");
            ItemsTable.Columns.Add(CurrentType);



            DataColumn OutputResult = new DataColumn();
            OutputResult.ColumnName = "OutputResult";
            OutputResult.DataType = System.Type.GetType("System.String");
            ItemsTable.Columns.Add(OutputResult);

            DataColumn FirstInput = new DataColumn();
            FirstInput.ColumnName = "FirstInput";
            FirstInput.DataType = System.Type.GetType("System.String");
            ItemsTable.Columns.Add(FirstInput);

            DataColumn SecondInput = new DataColumn();
            SecondInput.ColumnName = "SecondInput";
            SecondInput.DataType = System.Type.GetType("System.String");
            ItemsTable.Columns.Add(SecondInput);



            DataColumn StarterID = new DataColumn();
            StarterID.ColumnName = "StarterID";
            StarterID.DataType = System.Type.GetType("System.String");
            ItemsTable.Columns.Add(StarterID);

            DataColumn BoxText = new DataColumn();
            BoxText.ColumnName = "BoxText";
            BoxText.DataType = System.Type.GetType("System.String");
            ItemsTable.Columns.Add(BoxText);

            return ItemsTable;
        }

        /// <summary>
        /// TruthTableBuilder fills exactly the ten input columns by index 0 to 9. reverser treats
        /// the last column, Result at index 10, as the output, so a new column must go before
        /// Input1 or the indices change.
        /// </summary>
        public static DataTable BuildTruthTable()
        {
            DataTable TruthTable = new DataTable();

            DataColumn Input1 = new DataColumn();
            Input1.ColumnName = "Input1";
            Input1.DataType = System.Type.GetType("System.String");
            TruthTable.Columns.Add(Input1);

            DataColumn Input2 = new DataColumn();
            Input2.ColumnName = "Input2";
            Input2.DataType = System.Type.GetType("System.String");
            TruthTable.Columns.Add(Input2);

            DataColumn Input3 = new DataColumn();
            Input3.ColumnName = "Input3";
            Input3.DataType = System.Type.GetType("System.String");
            TruthTable.Columns.Add(Input3);

            DataColumn Input4 = new DataColumn();
            Input4.ColumnName = "Input4";
            Input4.DataType = System.Type.GetType("System.String");
            TruthTable.Columns.Add(Input4);

            DataColumn Input5 = new DataColumn();
            Input5.ColumnName = "Input5";
            Input5.DataType = System.Type.GetType("System.String");
            TruthTable.Columns.Add(Input5);

            DataColumn Input6 = new DataColumn();
            Input6.ColumnName = "Input6";
            Input6.DataType = System.Type.GetType("System.String");
            TruthTable.Columns.Add(Input6);

            DataColumn Input7 = new DataColumn();
            Input7.ColumnName = "Input7";
            Input7.DataType = System.Type.GetType("System.String");
            TruthTable.Columns.Add(Input7);

            DataColumn Input8 = new DataColumn();
            Input8.ColumnName = "Input8";
            Input8.DataType = System.Type.GetType("System.String");
            TruthTable.Columns.Add(Input8);

            DataColumn Input9 = new DataColumn();
            Input9.ColumnName = "Input9";
            Input9.DataType = System.Type.GetType("System.String");
            TruthTable.Columns.Add(Input9);

            DataColumn Input10 = new DataColumn();
            Input10.ColumnName = "Input10";
            Input10.DataType = System.Type.GetType("System.String");
            TruthTable.Columns.Add(Input10);

            DataColumn ResultColumn = new DataColumn();
            ResultColumn.ColumnName = "Result";
            ResultColumn.DataType = System.Type.GetType("System.String");
            TruthTable.Columns.Add(ResultColumn);

            return TruthTable;

        }

        #endregion

        #region LG Methods

        #region Building Circuit Components and Shapes

        /// <summary>
        /// Maps a type code to its display label; any code outside 0 to 10 gives "Nothing".
        /// </summary>
        public static string GetNodeName(int index)// Return Node Name
        {
            switch (index)
            {
                case 0:
                    {
                        return "AND";
                    }
                case 1:
                    {
                        return "NAND";
                    }
                case 2:
                    {
                        return "NOR";
                    }
                case 3:
                    {
                        return "NOT";
                    }
                case 4:
                    {
                        return "OR";
                    }
                case 5:
                    {
                        return "XNOR";
                    }
                case 6:
                    {
                        return "XOR";
                    }
                case 7:
                    {
                        return "CIRCUIT";
                    }
                case 8:
                    {
                        return "START 0";
                    }
                case 9:
                    {
                        return "START 1";
                    }
                case 10:
                    {
                        return "END";
                    }
                default:
                    {
                        return "Nothing";
                    }
            }
        }
        /// <summary>
        /// Builds the anchor layout for a type code. Red points at x = 0 accept only incoming links
        /// and green points at x = 89 accept only outgoing links. The number of each matches the
        /// link counts IsBoxProperlyLinked demands for the same code. Unknown codes return null.
        /// </summary>
        public static AnchorPattern CreatePattern(int index) //initialize Anchor Pattern Corresponding To Box Type
        {

            AnchorPattern anchor = new AnchorPattern();
            AnchorPoint leftAnchor, rightAnchor, centerAnchor;
            
            switch (index)
            {
                #region AND/NAND/NOR  (2 Input 1 Output)
                case 0:
                    {
                        // Arguments are x, y, incoming allowed, outgoing allowed, mark style and
                        // colour. The two input y values differ per gate shape, so each case keeps
                        // its own numbers even where they repeat.
                        leftAnchor = new AnchorPoint(0, 25, true, false, MarkStyle.Rectangle, Color.Red);
                        rightAnchor = new AnchorPoint(0, 57, true, false, MarkStyle.Rectangle, Color.Red);
                        centerAnchor = new AnchorPoint(89, 42, false, true, MarkStyle.Rectangle, Color.Green);

                        anchor.Points.Add(leftAnchor);
                        anchor.Points.Add(rightAnchor);
                        anchor.Points.Add(centerAnchor);

                        return anchor;
                    }
                case 1:
                    {
                        leftAnchor = new AnchorPoint(0, 30, true, false, MarkStyle.Rectangle, Color.Red);
                        rightAnchor = new AnchorPoint(0, 61, true, false, MarkStyle.Rectangle, Color.Red);
                        centerAnchor = new AnchorPoint(89, 46, false, true, MarkStyle.Rectangle, Color.Green);

                        anchor.Points.Add(leftAnchor);
                        anchor.Points.Add(rightAnchor);
                        anchor.Points.Add(centerAnchor);

                        return anchor;
                    }
                case 2:
                    {
                        leftAnchor = new AnchorPoint(0, 29, true, false, MarkStyle.Rectangle, Color.Red);
                        rightAnchor = new AnchorPoint(0, 60, true, false, MarkStyle.Rectangle, Color.Red);
                        centerAnchor = new AnchorPoint(89, 45, false, true, MarkStyle.Rectangle, Color.Green);

                        anchor.Points.Add(leftAnchor);
                        anchor.Points.Add(rightAnchor);
                        anchor.Points.Add(centerAnchor);
                        return anchor;
                    }
                #endregion

                // NOT has a single input and a single output.
                case 3:
                    {
                        leftAnchor = new AnchorPoint(0, 45, true, false, MarkStyle.Rectangle, Color.Red);
                        centerAnchor = new AnchorPoint(89, 45, false, true, MarkStyle.Rectangle, Color.Green);

                        anchor.Points.Add(leftAnchor);
                        anchor.Points.Add(centerAnchor);
                        return anchor;
                    }
                case 4:
                    {
                        leftAnchor = new AnchorPoint(0, 27, true, false, MarkStyle.Rectangle, Color.Red);
                        rightAnchor = new AnchorPoint(0, 59, true, false, MarkStyle.Rectangle, Color.Red);
                        centerAnchor = new AnchorPoint(89, 44, false, true, MarkStyle.Rectangle, Color.Green);

                        anchor.Points.Add(leftAnchor);
                        anchor.Points.Add(rightAnchor);
                        anchor.Points.Add(centerAnchor);
                        return anchor;
                    }
                case 5:
                    {
                        leftAnchor = new AnchorPoint(0, 27, true, false, MarkStyle.Rectangle, Color.Red);
                        rightAnchor = new AnchorPoint(0, 59, true, false, MarkStyle.Rectangle, Color.Red);
                        centerAnchor = new AnchorPoint(89, 44, false, true, MarkStyle.Rectangle, Color.Green);

                        anchor.Points.Add(leftAnchor);
                        anchor.Points.Add(rightAnchor);
                        anchor.Points.Add(centerAnchor);
                        return anchor;
                    }
                case 6:
                    {
                        leftAnchor = new AnchorPoint(0, 27, true, false, MarkStyle.Rectangle, Color.Red);
                        rightAnchor = new AnchorPoint(0, 59, true, false, MarkStyle.Rectangle, Color.Red);
                        centerAnchor = new AnchorPoint(89, 44, false, true, MarkStyle.Rectangle, Color.Green);

                        anchor.Points.Add(leftAnchor);
                        anchor.Points.Add(rightAnchor);
                        anchor.Points.Add(centerAnchor);
                        return anchor;
                    }
                #region Start
                // CIRCUIT, START 0 and START 1 are pure sources with one outgoing point and no
                // input.
                case 7:
                    {
                        centerAnchor = new AnchorPoint(89, 22, false, true, MarkStyle.Rectangle, Color.Green);

                        anchor.Points.Add(centerAnchor);
                        return anchor;
                    }
                case 8:
                    {
                        centerAnchor = new AnchorPoint(89, 43, false, true, MarkStyle.Rectangle, Color.Green);

                        anchor.Points.Add(centerAnchor);
                        return anchor;
                    }
                case 9:
                    {
                        centerAnchor = new AnchorPoint(89, 43, false, true, MarkStyle.Rectangle, Color.Green);

                        anchor.Points.Add(centerAnchor);
                        return anchor;
                    }
                #endregion Start

                // END is a pure sink with one input point and no output.
                case 10:
                    {
                        leftAnchor = new AnchorPoint(0, 43, true, false, MarkStyle.Rectangle, Color.Red);


                        anchor.Points.Add(leftAnchor);
                        return anchor;
                    }

                default:
                    {
                        return null;
                    }
            }
 
        }
        #endregion Building Components and Shapes

        #region Build Circuit
        /// <summary>
        /// Runs after the user builds or loads a diagram. Returns the END box's output as 0 or 1,
        /// or -15 as soon as any node fails IsBoxProperlyLinked. In that case the message box is
        /// shown and TransactionTable keeps its previous value. On success the new table is stored
        /// and evaluated in place.
        /// </summary>
        public static int circuitCalculator(ref Diagram diagram)// Building Circuit
        {
            DataTable dT = BuildTransactionTable();

            foreach (ShapeNode item in diagram.Nodes)
            {
                // Each node's Tag is "type|id": IDs[0] is the type code and IDs[1] is the node ID
                // that other rows refer to.
                string[] IDs = item.Tag.ToString().Split('|');
                DiagramLinkCollection startLinks = item.IncomingLinks;
                DiagramLinkCollection endLinks = item.OutgoingLinks;
                if (IsBoxProperlyLinked(Convert.ToInt32(IDs[0]), startLinks.Count, endLinks.Count))
                {

                    DataRow row = dT.NewRow();

                    #region Build Transaction Table after Check
                    // Source nodes have no incoming link, so all four source fields get -15.
                    if (startLinks.Count ==  0)// if Node Does not have incoming Link
                    {
                        row["FirstSourceID"] = -15;
                        row["SecondSourceID"] = -15;
                        row["FirstSourceType"] = -15;
                        row["SecondSourceType"] = -15;

                    }
                    else if (startLinks.Count == 1)// if Node Only have 1 Incoming Link
                    {

                        // A NOT or END box has one source, so its second source stays -15;
                        // GetTypeValue(-15) later gives false, which OperationBuilder ignores for
                        // types 3 and 10.
                        string[] sourceIDs = startLinks[0].Origin.Tag.ToString().Split('|');
                        row["FirstSourceID"] = sourceIDs[1];
                        row["SecondSourceID"] = -15;
                        row["FirstSourceType"] = sourceIDs[0];
                        row["SecondSourceType"] = -15;
                    }
                    else if (startLinks.Count == 2)// if Node Have 2 Incoming Links
                    {
                        // First and second follow the order of IncomingLinks, not the anchor used.
                        // Every two-input operation in OperationBuilder (cases 0, 1, 2, 4, 5, 6)
                        // is symmetric, so the swap never changes a gate's output.
                        string[] sourceIDs1 = startLinks[0].Origin.Tag.ToString().Split('|');
                        string[] sourceIDs2 = startLinks[1].Origin.Tag.ToString().Split('|');
                        row["FirstSourceID"] = sourceIDs1[1];
                        row["SecondSourceID"] = sourceIDs2[1];
                        row["FirstSourceType"] = sourceIDs1[0];
                        row["SecondSourceType"] = sourceIDs2[0];
                    }
                    // IsBoxProperlyLinked allows at most one outgoing link, so only the first
                    // destination is ever recorded.
                    if (endLinks.Count == 0)// if Node Doesn't have Outgoing Links
                    {
                        row["DestinationID"] = -15;
                        row["DestinationType"] = -15;
                    }
                    else if (endLinks.Count == 1)// if Node Only have 1 OutgoingLink
                    {
                        string[] destinationIDs = endLinks[0].Destination.Tag.ToString().Split('|');
                        row["DestinationID"] = destinationIDs[1];
                        row["DestinationType"] = destinationIDs[0];
                    }

                    row["CurrentID"] = IDs[1];
                    row["CurrentType"] = IDs[0];
                    // Results and inputs start unset; FillResult treats -15 inputs as not yet
                    // delivered.
                    row["OutputResult"] = -15;
                    row["FirstInput"] = -15;
                    row["SecondInput"] = -15;
                    row["BoxText"] = item.Text;

                    // For START 0 and START 1 boxes the first character of the box text is kept as
                    // StarterID.
                    if (Convert.ToInt32(IDs[0]) == 8 || Convert.ToInt32(IDs[0]) == 9)
                    {
                        row["StarterID"] = item.Text.Substring(0, 1);
                    }

                    dT.Rows.Add(row);
                    #endregion

                }
                else
                {
                    // One badly linked node rejects the whole diagram, including nodes whose type
                    // code is unknown, for which IsBoxProperlyLinked returns false.
                    MessageBox.Show("Incorrect Circuit File, Please Choose another file");
                    return -15;
                }
            }
           
            // Stored before evaluation, so TruthTablePrepare can later take the same table and
            // rerun it with other inputs.
            TransactionTable = dT;
            return CircuitResultBuilder(ref dT);
        }

        /// <summary>
        /// Checks a node's link counts against its type. Two-input gates need 2 in and 1 out, NOT
        /// needs 1 in and 1 out, CIRCUIT and START need 0 in and 1 out, and END needs 1 in and 0
        /// out. Any other type code fails.
        /// </summary>
        public static bool IsBoxProperlyLinked(int type, int incomingCount, int outgoingCount)
        {
            switch (type)
            {
                case 0:
                    {
                        if (incomingCount == 2 && outgoingCount == 1)
                        {
                            return true;
                        }
                        return false;
                    }
                case 1:
                    {
                        if (incomingCount == 2 && outgoingCount == 1)
                        {
                            return true;
                        }
                        return false;
                    }
                case 2:
                    {
                        if (incomingCount == 2 && outgoingCount == 1)
                        {
                            return true;
                        }
                        return false;
                    }
                case 3:
                    {
                        if (incomingCount == 1 && outgoingCount == 1)
                        {
                            return true;
                        }
                        return false;
                    }
                case 4:
                    {
                        if (incomingCount == 2 && outgoingCount == 1)
                        {
                            return true;
                        }
                        return false;
                    }
                case 5:
                    {
                        if (incomingCount == 2 && outgoingCount == 1)
                        {
                            return true;
                        }
                        return false;
                    }
                case 6:
                    {
                        if (incomingCount == 2 && outgoingCount == 1)
                        {
                            return true;
                        }
                        return false;
                    }
                case 7:
                    {
                        if (incomingCount == 0 && outgoingCount == 1)
                        {
                            return true;
                        }
                        return false;
                    }
                case 8:
                    {
                        if (incomingCount == 0 && outgoingCount == 1)
                        {
                            return true;
                        }
                        return false;
                    }
                case 9:
                    {
                        if (incomingCount == 0 && outgoingCount == 1)
                        {
                            return true;
                        }
                        return false;
                    }
                case 10:
                    {
                        if (incomingCount == 1 && outgoingCount == 0)
                        {
                            return true;
                        }
                        return false;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
        #endregion  Define and Build Circuit

        #region Build Result
        /// <summary>
        /// Calls FillResult on every row in table order. Each call evaluates any unfinished sources
        /// first, so the order of rows does not decide the result. Then returns the END value.
        /// </summary>
        public static int CircuitResultBuilder(ref DataTable dT)// Calculate Result of Built Circuit
        {
            for (int i = 0; i < dT.Rows.Count; i++) // loop into every table to distribute first complete source values and build it's output
            {
                FillResult(i, ref dT);
                
            }
            // Returns OutputResult of the first END row: 0 or 1 once evaluated, -15 if it never
            // received an input, or -1 if the table has no END row.
            return CircuitOutputFinder(ref dT);// to return the final result of the circuit
        }
        
        /// <summary>
        /// Column 7 is CurrentType and column 8 is OutputResult. Only the first row of type 10
        /// counts.
        /// </summary>
        private static int CircuitOutputFinder(ref DataTable dT)
        {
            for (int j = 0; j < dT.Rows.Count; j++)
            {
                DataRow temprow = dT.Rows[j];
                int temptype = Convert.ToInt32(temprow[7]);
                int tempresult = Convert.ToInt32(temprow[8]);
                if (temptype == 10)
                {
                    return tempresult;
                }
            }
            return -1;
        }

        /// <summary>
        /// Looks up a row by node ID (column 6) and returns its OutputResult, or -15 when no row
        /// has that ID. FillResult returns before writing OutputResult for a CIRCUIT row, and
        /// circuitCalculator and TruthTablePrepare store -15 there. So for a type 7 source this
        /// yields -15, which Convert.ToBoolean in DoBuild turns into true, the same value
        /// GetTypeValue gives type 7.
        /// </summary>
        public static int  circuitBoxResult(int SourceID, ref DataTable dT)
        {
            for (int j = 0; j < dT.Rows.Count; j++)
            {
                DataRow temprow = dT.Rows[j];
                int currentID = Convert.ToInt32(temprow[6]);
                int tempresult = Convert.ToInt32(temprow[8]);
                if (currentID == SourceID)
                {
                    return tempresult;
                }
            }
            return -15;
        }

        /// <summary>
        /// Evaluates row i and pushes its output to the rows that consume it. Values come either
        /// straight from source types 7, 8 and 9, or from inputs already delivered to the row;
        /// otherwise the source rows are evaluated first and the row is re-evaluated. Example: an
        /// AND row fed by START 1 and a NOT row fed by START 0. The NOT row yields 1 and pushes it
        /// into the AND row's SecondInput. The AND row's own FirstInput is set to 1 from type 9. On
        /// the recursive self-call both inputs are set, so AND gives 1.
        /// </summary>
        public static void FillResult(int i, ref DataTable dT)
        {
            DataRow row = dT.Rows[i];
            int FirstSourceID = Convert.ToInt32(row[0]);
            int SecondSourceID = Convert.ToInt32(row[1]);
            int FirstSourceType = Convert.ToInt32(row[2]);
            int SecondSourceType = Convert.ToInt32(row[3]);
            int DestinationID = Convert.ToInt32(row[4]);
            int DestinationType = Convert.ToInt32(row[5]);
            int CurrentID = Convert.ToInt32(row[6]);
            int CurrentType = Convert.ToInt32(row[7]);
            int CurrentResult = Convert.ToInt32(row[8]);
            int FirstInput = Convert.ToInt32(row[9]);
            int SecondInput = Convert.ToInt32(row[10]);
            if (!(row["StarterID"] is DBNull))
            {
                int StartID;
                int.TryParse(row["StarterID"].ToString(), out StartID);

            }
            string BoxText = row["BoxText"].ToString();
            // Math.Abs before Convert.ToBoolean maps 0 to false and both 1 and -15 to true. These
            // values only matter on the delivered-inputs path, where the needed inputs are already
            // 0 or 1.
            bool FirstInputValue = Convert.ToBoolean(Math.Abs(Convert.ToInt32(row[9])));
            bool SecondInputValue = Convert.ToBoolean(Math.Abs(Convert.ToInt32(row[10])));

            // Source rows are never evaluated; their value is read from their type by GetTypeValue
            // wherever they feed a gate.
            if (CurrentType == 7 || CurrentType == 8 || CurrentType == 9)
                return;
            // These writes store the source's 0/1 in the row so a later call sees the input as
            // delivered. The FirstInput and SecondInput locals were read before this point and
            // still hold the old values.
            if (FirstSourceType == 8 || FirstSourceType == 9)
            {
                row.BeginEdit();
                row["FirstInput"] = Convert.ToInt32(GetTypeValue(FirstSourceType));
                row.EndEdit();
            }
            else if (FirstSourceType == 7)
            {
                row.BeginEdit();
                row["FirstInput"] = Convert.ToInt32(GetTypeValue(FirstSourceType));
                row.EndEdit();
            }
            if (SecondSourceType == 8 || SecondSourceType == 9)
            {
                row.BeginEdit();
                row["SecondInput"] = Convert.ToInt32(GetTypeValue(SecondSourceType));
                row.EndEdit();
            }
            else if (SecondSourceType == 7)
            {
                row.BeginEdit();
                row["SecondInput"] = Convert.ToInt32(GetTypeValue(SecondSourceType));
                row.EndEdit();
            }
            bool result;
            // Both inputs come directly from source types: compute now and push the output to the
            // consumer rows.
            if (FirstSourceType == 7 || FirstSourceType == 8 || FirstSourceType == 9)
            {
                if (SecondSourceType == 7 || SecondSourceType == 8 || SecondSourceType == 9)
                {
                    result = DoBuild(CurrentType, FirstSourceType, SecondSourceType, i, ref dT, FirstSourceID, SecondSourceID);
                    UpdateCurrentOutputInOtherRecords(ref dT, CurrentID, result);
                    return;
                }
            }
            // Single-input rows (NOT, END) fed directly by a source need only the first source.
            if (CurrentType == 3 || CurrentType == 10)
            {
                if (FirstSourceType == 7 || FirstSourceType == 8 || FirstSourceType == 9)
                {
                    result = DoBuild(CurrentType, FirstSourceType, SecondSourceType, i, ref dT, FirstSourceID, SecondSourceID);
                    UpdateCurrentOutputInOtherRecords(ref dT, CurrentID, result);
                    return;
                }
            }
            // && binds tighter than ||, so this reads as (single-input row with FirstInput
            // delivered) OR (both inputs delivered). It uses the values as they stood when this
            // call began, which the consumer pushes from UpdateCurrentOutputInOtherRecords filled
            // in.
            if ((CurrentType == 3 || CurrentType == 10) && FirstInput != -15 || FirstInput != -15 && SecondInput != -15)
            {
                result = DoBuild(CurrentType, FirstInputValue, SecondInputValue, i, ref dT);
                UpdateCurrentOutputInOtherRecords(ref dT, CurrentID, result);
                return;
            }
            // Row indices stay 0 when no row has the ID, for example SecondSourceID -15. The
            // single-input branch below only uses the first index.
            int myFirstSourceRowIndex = 0, mySecondSourceRowIndex = 0;
            for (int j = 0; j < dT.Rows.Count; j++)
            {
                int searchedID = Convert.ToInt32(dT.Rows[j]["CurrentID"]);
                if (searchedID == FirstSourceID) myFirstSourceRowIndex = j;
                if (searchedID == SecondSourceID) mySecondSourceRowIndex = j;
            }
            // Evaluate the one source row, which pushes its output into this row's FirstInput,
            // then re-enter so the delivered-inputs branch fires.
            if (CurrentType == 3 || CurrentType == 10)
            {
                FillResult(myFirstSourceRowIndex, ref dT);
                FillResult(i, ref dT);
                return;
            }
            // Source types 7, 8 and 9 have no value to compute; their values were written above
            // from GetTypeValue.
            if (FirstSourceType != 7 && FirstSourceType != 8 && FirstSourceType != 9)
            {
                FillResult(myFirstSourceRowIndex, ref dT);
            }
            if (SecondSourceType != 7 && SecondSourceType != 8 && SecondSourceType != 9)
            {
                FillResult(mySecondSourceRowIndex, ref dT);
            }
            // Re-evaluates this row now that its sources have pushed their outputs into FirstInput
            // and SecondInput.
            FillResult(i, ref dT);
        }

        /// <summary>
        /// Computes a row whose inputs are read from its sources' types. A CIRCUIT source is looked
        /// up by ID with circuitBoxResult; START and unset types go through GetTypeValue. Writes
        /// OutputResult as 0 or 1 and returns the bool.
        /// </summary>
        public static bool DoBuild(int CurrentType, int FirstSourceType, int SecondSourceType, int i, ref DataTable dT, int FirstSourceID, int SecondSourceID)
        {
            DataRow row = dT.Rows[i];
            bool FirstSrcBool;
            bool SecondSrcBool;
            if (FirstSourceType == 7)
            {
                FirstSrcBool = Convert.ToBoolean(circuitBoxResult(FirstSourceID, ref dT));
            }
            else
            {
                FirstSrcBool = GetTypeValue(FirstSourceType);
            }
            if (SecondSourceType == 7)
            {
                SecondSrcBool = Convert.ToBoolean(circuitBoxResult(SecondSourceID, ref dT));
            }
            else
            {
                SecondSrcBool = GetTypeValue(SecondSourceType);
            }
            bool currentResult = OperationBuilder(CurrentType, FirstSrcBool, SecondSrcBool);
            row.BeginEdit();
            row["OutputResult"] = Convert.ToInt32(currentResult);
            row.EndEdit();
            return currentResult;
        }

        /// <summary>
        /// Computes a row from inputs already delivered to it and writes OutputResult as 0 or 1.
        /// </summary>
        public static bool DoBuild(int CurrentType, bool FirstInputValue, bool SecondInputValue, int i, ref DataTable dT)
        {
            DataRow row = dT.Rows[i];
            bool currentResult = OperationBuilder(CurrentType, FirstInputValue, SecondInputValue);
            row.BeginEdit();
            row["OutputResult"] = Convert.ToInt32(currentResult);
            row.EndEdit();
            return currentResult;
        }
        
        /// <summary>
        /// Pushes a finished output into every other row that lists ParentCurrentID as a source:
        /// FirstInput (column 9) for the first source, SecondInput (column 10) for the second. If a
        /// row takes the same node as both sources, both columns are set.
        /// </summary>
        public static void UpdateCurrentOutputInOtherRecords(ref DataTable dT, int ParentCurrentID, bool result)
        {
                for (int i = 0; i < dT.Rows.Count; i++)
                {
                    DataRow row = dT.Rows[i];

                    int FirstSourceID = Convert.ToInt32(row[0]);
                    int SecondSourceID = Convert.ToInt32(row[1]);
                    int currentID = Convert.ToInt32(row[6]);

                    // A row naming itself as a source is skipped, so a node never feeds its own
                    // input.
                    if (FirstSourceID == ParentCurrentID || SecondSourceID == ParentCurrentID)
                        if (currentID != ParentCurrentID)
                        {
                            row.BeginEdit();
                            if (FirstSourceID == ParentCurrentID)
                            {
                                row[9] = Convert.ToInt32(result);

                            }
                            if (SecondSourceID == ParentCurrentID)
                            {
                                row[10] = Convert.ToInt32(result);

                            }
                            row.EndEdit();
                        }
                }
            
        }
        
        /// <summary>
        /// Gives the fixed value of a source type: START 0 is false, START 1 and CIRCUIT are true.
        /// Any other type, including -15, is false.
        /// </summary>
        public static bool GetTypeValue(int type)
        {
            switch (type)
            {
                case 7:
                    {
                        return true;
                    }
                case 8:
                    {
                        return false;
                    }
                case 9:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Applies the gate for a type code. NOT and END use only first. END passes its input
        /// through unchanged. Source and unknown codes return false.
        /// </summary>
        public static bool OperationBuilder(int operation, bool first, bool second)
        {
            switch (operation)
            {
                case 0: //AND
                    {
                        return (first && second) ? true : false;
                    }

                case 1: //NAND
                    {
                        return !(first && second) ? true : false;
                    }

                case 2://NOR
                    {
                        return !(first || second) ? true : false;
                    }

                case 3: //NOT
                    {
                        return !first ? true : false;
                    }

                case 4://OR
                    {
                        return (first || second) ? true : false;
                    }

                case 5://XNOR
                    {
                        return !(first ^ second) ? true : false;
                    }

                case 6://XOR
                    {
                        return (first ^ second) ? true : false;
                    }

                // END forwards its single input, so the END row's OutputResult is the circuit's
                // output.
                case 10:
                    {
                        return first ? true : false;
                    }


                default:
                    {
                        return false;
                    }
            }
        }
        #endregion

        #region Truth Table

        /// <summary>
        /// Fills Truth with one row per 0/1 combination of the START inputs and its result, then
        /// builds GeneratedTruthTable and returns the input count. dT is edited in place and ends
        /// with the last combination applied.
        /// </summary>
        public static int TruthTablePrepare(ref DataTable dT, ref DataTable Truth)
        {
            int inputsCounter = 0;
            // Counts source slots fed by START boxes. circuitCalculator admits a START box only
            // with exactly one outgoing link, so for its tables this equals the number of START
            // rows.
            for (int i = 0; i < dT.Rows.Count; i++)//loop into the circuit transaction table to find Start box
            {
                DataRow dr = dT.Rows[i];
                int source1Type = Convert.ToInt32(dr[2]);
                int source2Type = Convert.ToInt32(dr[3]);
                if (source1Type == 8 || source1Type == 9) // if found Start Box
                {
                    inputsCounter++;//increase to keep track of the number of start boxes we have
                }
                if (source2Type == 8 || source2Type == 9)
                {
                    inputsCounter++;
                }
            }
            DataRow dr1 = null;
            // Adds 2^inputsCounter rows in counting order, with Input1 as the most significant
            // bit. dr1 is the recursion's working row.
            TruthTableBuilder(1, inputsCounter, ref Truth, ref dr1);
            //Here we want to build very inputs combination for n input
            for (int i = 0; i < Truth.Rows.Count; i++)
            {
                int currentInput = 0;
                DataRow inputCombination = Truth.Rows[i];
                // Input k of a combination goes to the k-th START row in table order, which
                // follows diagram.Nodes.
                for (int j = 0; j < dT.Rows.Count; j++)
                {
                    DataRow currentRow = dT.Rows[j];
                    // Clears every row's output and inputs so that FillResult's delivered-inputs
                    // check cannot pick up values from the previous combination.
                    currentRow.BeginEdit();
                    currentRow["OutputResult"] = -15;
                    currentRow["FirstInput"] = -15;
                    currentRow["SecondInput"] = -15;
                    currentRow.EndEdit();
                    int currentType = Convert.ToInt32(currentRow[7]);
                    // A START row takes its bit by switching type, 8 for 0 and 9 for 1, since
                    // evaluation reads START values from types and not from a stored bit.
                    if (currentType == 8 || currentType == 9)
                    {
                        currentRow.BeginEdit();
                        int currentValue = Convert.ToInt32(inputCombination[currentInput]);
                        int newType;
                        if (currentValue == 0)
                        {
                            currentRow[7] = 8;
                            newType = 8;
                        }
                        else
                        {
                            currentRow[7] = 9;
                            newType = 9;
                        }
                        currentRow.EndEdit();
                        int currentID = Convert.ToInt32(currentRow["CurrentID"]);
                        // Consumer rows read the source type from their own FirstSourceType and
                        // SecondSourceType, so those copies must be changed as well.
                        updateAsSource(ref dT, currentID, newType);
                        currentInput++;
                    }
                }
                // Stores the END output, 0 or 1, or -15 or -1 when no END value was produced, in
                // the Result column.
                int result = clsBLL.CircuitResultBuilder(ref dT);
                inputCombination.BeginEdit();
                inputCombination["Result"] = result;
                inputCombination.EndEdit();
            }
            // Transposes Truth into tmpTruthTable, then lays it out for display.
            reverser(ref Truth, inputsCounter);
            BuildReverseTable(inputsCounter);
            return inputsCounter;
        }

        /// <summary>
        /// Example with 2 inputs: maxCol is 4, giving columns "1" to "5". There are 3 rows: "Input
        /// 1" with 0 0 1 1, "Input 2" with 0 1 0 1, and "Result" with one output per combination.
        /// </summary>
        private static void BuildReverseTable(int inputsCounter)
        {
            int maxCol = (int)Math.Pow(2, inputsCounter);
            int maxRow = inputsCounter + 1;
            GeneratedTruthTable = null;
            GeneratedTruthTable = new System.Data.DataTable();
            #region Build Empty Table

            // One column more than the number of combinations, because column 0 holds the row
            // label.
            for (int r = 0; r <= maxCol; r++)
            {
                DataColumn count = new DataColumn();
                count.ColumnName = (r + 1).ToString();
                count.DataType = System.Type.GetType("System.String");
                GeneratedTruthTable.Columns.Add(count);
            }
            #endregion Build Empty Table

            for (int c = 0; c < maxRow; c++)
            {
                DataRow inputRow = GeneratedTruthTable.NewRow();
                inputRow.BeginEdit();
                // The last row shows the results, which reverser stored at grid row inputsCounter.
                if ((c + 1) == maxRow)
                {
                    inputRow[0] = "Result";
                }
                else
                {
                    inputRow[0] = "Input " + (c + 1).ToString();
                }
                for (int q = 1; q <= maxCol; q++)
                {
                    // Display column q shows combination q-1.
                    char Value = tmpTruthTable[c, q - 1];
                    inputRow[q] = Value;
                }
                inputRow.EndEdit();
                GeneratedTruthTable.Rows.Add(inputRow);
            }
        }

        /// <summary>
        /// Transposes Truth into tmpTruthTable: input column j goes to grid row j, and the last
        /// column (Result) goes to grid row inputsCounter. Unused input columns are skipped: they
        /// may hold -1 from initializeTmpArray, and values go through Convert.ToChar(string), which
        /// accepts only a one-character string.
        /// </summary>
        private static void reverser(ref DataTable Truth, int inputsCounter)
        {
            for (int i = 0; i < Truth.Rows.Count; i++)
            {
                for (int j = 0; j < Truth.Columns.Count; j++)
                {
                    
                    int TempNextR = j + 1;
                    if (j >= inputsCounter && TempNextR != Truth.Columns.Count)
                        continue;
                    int _tempResult = Convert.ToInt32(Truth.Rows[i][j]);
                    int resultRow = inputsCounter;
                    if (TempNextR == Truth.Columns.Count)
                    {
                        tmpTruthTable[resultRow, i] = Convert.ToChar(_tempResult.ToString());
                    }
                    else
                    {
                        tmpTruthTable[j, i] = Convert.ToChar(_tempResult.ToString());
                    }

                }
            }
        }

        /// <summary>
        /// Sets the stored type of node currentNodeID in every row that lists it as first or second
        /// source, so that GetTypeValue sees the new START value.
        /// </summary>
        private static void updateAsSource(ref DataTable dT, int currentNodeID, int newNodeType)
        {
            for (int i = 0; i < dT.Rows.Count; i++)
            {
                DataRow row = dT.Rows[i];

                int FirstSourceID = Convert.ToInt32(row[0]);
                int SecondSourceID = Convert.ToInt32(row[1]);
                int FirstSourceType = Convert.ToInt32(row[2]);
                int SecondSourceType = Convert.ToInt32(row[3]);



                if (FirstSourceID == currentNodeID)
                {
                    row.BeginEdit();
                    row["FirstSourceType"] = newNodeType;
                    row.EndEdit();

                }
                if (SecondSourceID == currentNodeID)
                {
                    row.BeginEdit();
                    row["SecondSourceType"] = newNodeType;
                    row.EndEdit();
                }
            }
        }

        /// <summary>
        /// Sets all ten input slots to -1, the value that TruthTableBuilder copies into input
        /// columns beyond the current input count.
        /// </summary>
        public static void initializeTmpArray()
        {
            tmpArray[0] = -1;
            tmpArray[1] = -1;
            tmpArray[2] = -1;
            tmpArray[3] = -1;
            tmpArray[4] = -1;
            tmpArray[5] = -1;
            tmpArray[6] = -1;
            tmpArray[7] = -1;
            tmpArray[8] = -1;
            tmpArray[9] = -1;

        }

        /// <summary>
        /// Recursively enumerates bit patterns for positions currentCount to inputsCounter into
        /// Truth, using the static tmpArray and the shared dr. Tracing 2 inputs gives rows 00, 01,
        /// 10 and 11. The top level with 0 adds [0,-1]; the deepest level with 0 overwrites it to
        /// [0,0]; with 1 it adds [0,1]. The top level with 1 adds [1,1], which the deepest level
        /// with 0 turns into [1,0]; then [1,1] is added. With 0 or 1 inputs it still adds exactly
        /// two rows.
        /// </summary>
        public static void TruthTableBuilder(int currentCount, int inputsCounter, ref DataTable Truth, ref DataRow dr)
        {

            for (int i = 0; i <= 1; i++)
            {
                tmpArray[currentCount - 1] = i;

                // Choosing 1 at any level, or 0 at the top level, starts a new row from the
                // current bits.
                if ((i == 1) || (currentCount == 1))
                {
                    DataRow tempr = Truth.NewRow();
                    tempr.BeginEdit();
                    tempr[0] = tmpArray[0];
                    tempr[1] = tmpArray[1];
                    tempr[2] = tmpArray[2];
                    tempr[3] = tmpArray[3];
                    tempr[4] = tmpArray[4];
                    tempr[5] = tmpArray[5];
                    tempr[6] = tmpArray[6];
                    tempr[7] = tmpArray[7];
                    tempr[8] = tmpArray[8];
                    tempr[9] = tmpArray[9];
                    tempr.EndEdit();

                    Truth.Rows.Add(tempr);
                    dr = tempr;
                }
                else if (currentCount == inputsCounter)
                {
                    // At the deepest level, choosing 0 rewrites the row just started at a higher
                    // level instead of adding one, which keeps the count at 2^inputsCounter.
                    dr.BeginEdit();
                    dr[0] = tmpArray[0];
                    dr[1] = tmpArray[1];
                    dr[2] = tmpArray[2];
                    dr[3] = tmpArray[3];
                    dr[4] = tmpArray[4];
                    dr[5] = tmpArray[5];
                    dr[6] = tmpArray[6];
                    dr[7] = tmpArray[7];
                    dr[8] = tmpArray[8];
                    dr[9] = tmpArray[9];
                    dr.EndEdit();
                }

                // Recursion stops at the last input position.
                if (currentCount < inputsCounter)
                {
                    TruthTableBuilder(currentCount + 1, inputsCounter, ref Truth, ref dr);
                }
            }
        }

        #endregion
        #endregion

        #endregion
    }

}
