/*
 * Runs the calculator rows through the real setting grid, operand dialog and detail dialog, and
 * through direct API calls. The helpers build constant and row-result operands, set a row up as
 * operation, enables and then operands, and pick an operand by walking the operand button's menu.
 * Tests that need live values attach a simulated instrument as target 0 of an eight-slot target
 * list. The long dialog test goes from the grid to Exec, to one communication cycle, to a binary
 * round trip; each step reads what the step before it left behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using HIOKI_PWlink;
using Xunit;
using static PW_Communicator.Tests.TestHelpers;

namespace PW_Communicator.Tests
{
    /// <summary>
    /// The calculation job: an operation set in the calculation setting and its operand dialog,
    /// tried there, worked out every cycle into the CSV line and kept over a restart; and the
    /// operation, unary function and prefix rules it rests on.
    /// </summary>
    public class CalcTests
    {
        private static CalcFactor Constant(decimal value, CalcFactor.UnaryOpeType function = CalcFactor.UnaryOpeType.none)
        {
            // The factor has no target, so the tests read its value from Constant, passed through
            // the unary function: Constant(16, sqrt) gives 4 below.
            CalcFactor factor = new CalcFactor(null, new CDispSetting.MEAS_ITEM_LIST_ELEMENT(1100, 0));
            factor.Constant = value;
            factor.OpeType = function;
            return factor;
        }

        private static CalcFactor Result(int calc_no, decimal multiplier, CalcFactor.UnaryOpeType function)
        {
            // The element names row calc_no. The factor is that row's result, scaled by the
            // multiplier kept in Constant; 1 × 5.000 from row 0 gives the 5.000 that row 1 then
            // multiplies by 3.
            CalcFactor factor = new CalcFactor(null, new CDispSetting.MEAS_ITEM_LIST_ELEMENT(1000, calc_no));
            factor.Constant = multiplier;
            factor.OpeType = function;
            return factor;
        }

        /// <summary>
        /// A calculator whose row calc_no runs ope_text on the given operands.
        /// </summary>
        private static void Set(Calculator calc, int calc_no, string ope_text, CalcFactor x, CalcFactor y = null)
        {
            // The operation is set first because it decides how many operands the row takes (0, 1
            // or 2, as the row-order test shows), and only then are the operands given.
            calc.UpdateOperation(calc_no, calc.String2OpeType(ope_text));
            calc.SetCalcEnable(calc_no, true);
            calc.SetFileSaveEnable(calc_no, true);
            calc.SetCalcFactor(calc_no, x, y);
        }

        /// <summary>
        /// Picks an operand in the operand dialog as the user does: the menu path under the
        /// operand button, then Accept.
        /// </summary>
        private static void PickOperand(Calculator calc, int calc_no, int fact_no, params string[] path)
        {
            using (CalcItemSetting dialog = new CalcItemSetting(calc_no, fact_no, calc))
            {
                dialog.Show();
                // Lets the shown form handle its queued window messages before its controls and
                // context menu are used.
                Application.DoEvents();
                ToolStripItemCollection items = Find<Button>(dialog, "btnCalcItem").ContextMenuStrip.Items;
                ToolStripMenuItem entry = null;
                foreach (string text in path)
                {
                    // Single throws when no entry, or more than one, carries the text, so a
                    // renamed or duplicated menu entry fails the pick at once.
                    entry = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                    items = entry.DropDownItems;
                }
                // An empty path leaves entry null here, so at least one menu text is required.
                entry.PerformClick();
                Find<Button>(dialog, "btnAccept").PerformClick();
                dialog.Close();
            }
        }

        [Fact]
        public void UrmsByIrmsSetInTheDialogsIsTriedSavedAndKeptOverARestart()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3337"))
            {
                CCommTargets targets = new CCommTargets(8);
                targets.SetTarget(0, instrument.Target);
                Calculator calc = new Calculator(32, targets);

                using (CalcSetting setting = new CalcSetting(32, calc))
                {
                    setting.Show();
                    Application.DoEvents();
                    DataGridView grid = Find<DataGridView>(setting, "dgvCalcSetting");
                    DataGridViewRow row = grid.Rows[0];
                    row.Cells["colmnLabel"].Value = "Z";
                    row.Cells["colmnEnableCheck"].Value = true;
                    row.Cells["colmnCalcSelect"].Value = "x/y";
                    row.Cells["colmnSaveEnable"].Value = true;
                    // Each pick opens its own operand dialog on the same calculator, so both
                    // operands of row 0 are stored in calc before Exec.
                    PickOperand(calc, 0, 0, "A", "Voltage", "Urms", "CH1");
                    PickOperand(calc, 0, 1, "A", "Current", "Irms", "CH1");
                    using (CalcSettingDetail detail = new CalcSettingDetail(calc.GetCalcOperation(0)))
                    {
                        detail.Show();
                        Application.DoEvents();
                        Find<TextBox>(detail, "txtbxUnitString").Text = "Ohm";
                        Find<ComboBox>(detail, "cmbbxKeta").SelectedItem = "2";
                        detail.Close();
                    }

                    // The Exec button of a row.
                    Action<int> exec = r => typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["colmnExecCheck"].Index, r) });
                    exec(0);
                    double u = double.Parse((string)row.Cells["colmnTestDataX"].Value);
                    double i = double.Parse((string)row.Cells["colmnTestDataY"].Value);
                    // The test expects the simulated CH1 signal to be about 100 V and 5 A.
                    Assert.InRange(u, 99.0, 101.0);
                    Assert.InRange(i, 4.5, 5.5);
                    string result = (string)row.Cells["colmnTestCalcValue"].Value;
                    Assert.EndsWith(" Ohm", result);
                    // The result has 2 decimals, so rounding alone can move it by 0.005 from u/i.
                    // The allowance is 0.02.
                    Assert.InRange(double.Parse(result.Replace(" Ohm", string.Empty)) - u / i, -0.02, 0.02);
                    Assert.Equal("A:Irms CH1", calc.GetCalcOperation(0).GetFactInfoString(1));

                    // CAL2 = the result of CAL1, which each Exec works out again on the moving values.
                    DataGridViewRow second = grid.Rows[1];
                    second.Cells["colmnEnableCheck"].Value = true;
                    second.Cells["colmnCalcSelect"].Value = "x";
                    PickOperand(calc, 1, 0, "CAL", "Z");
                    exec(1);
                    string x = (string)second.Cells["colmnTestDataX"].Value;
                    // Exec on row 1 is repeated until its operand changes, within the limit given
                    // to WaitFor. This shows that each Exec works out row 0 again instead of
                    // reusing its first result.
                    WaitFor(() => { exec(1); return (string)second.Cells["colmnTestDataX"].Value != x; }, 10);
                    setting.Close();
                }
                // Picking operands from the instrument is expected to mark its target as one the
                // calculator reads.
                Assert.True(instrument.Target.IsCalcTarget);

                // One cycle of the communication thread.
                instrument.Target.SetItemListForDataUpdate();
                instrument.Target.Open();
                instrument.Target.UpdateMeasValue(1);
                calc.ExecAllCalc();
                string csv = calc.GetCalcDataCsvString();
                // The line is a leading comma and one number with the 2 decimals chosen in the
                // detail dialog. Only row 0 has saving enabled, which the count of 1 below
                // confirms.
                Assert.Matches(@"^,\d+\.\d\d$", csv);
                CalcOperationBase operation = calc.GetCalcOperation(0);
                Assert.Equal(new[] { "CAL1", "Z", "Ohm" }, new[] { operation.m_IdString, operation.m_InfoString, operation.UnitString });
                Assert.Equal(1, calc.FileSaveCalcNum);

                BinaryFormatter formatter = new BinaryFormatter();
                MemoryStream stored = new MemoryStream();
                formatter.Serialize(stored, calc);
                stored.Position = 0;
                Calculator loaded = (Calculator)formatter.Deserialize(stored);
                // Repair gets the same row count and targets before the deserialized calculator is
                // used. Operation text, result and unit must all survive the round trip.
                loaded.Repair(32, targets);
                Assert.Equal("x/y", loaded.GetCalcOperation(0).m_OperationString);
                Assert.True(loaded.StandbyCalculation(0, true));
                Assert.True(loaded.GetCalcOperation(0).ExecOperation());
                Assert.Matches(@"^\d+\.\d\d Ohm$", loaded.GetCalcOperation(0).GetResultValueString(true, true));
            }
        }

        [Fact]
        public void APw6001OperandIsPickedFromItsItemsBeforeAnyCsvSaveSetting()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW6001"))
            {
                CCommTargets targets = new CCommTargets(8);
                targets.SetTarget(0, instrument.Target);
                Calculator calc = new Calculator(1, targets);
                // Nothing has been written to the instrument's CSV item setting here, yet the
                // channel 2 voltage must still be offered and stored.
                PickOperand(calc, 0, 0, "A", "Voltage", "Urms", "CH2");
                Assert.Equal("A:Urms CH2", calc.GetCalcOperation(0).GetFactInfoString(0));
            }
        }

        [Fact]
        public void OperationsUseTheirOperandsInRowOrderAndARowInUseCannotBeLeftOut()
        {
            Calculator calc = new Calculator(4, new CCommTargets(8));
            // One row's operation is cycled through every operation string, and its operand count
            // is read each time.
            Assert.Equal(new[] { 0, 1, 2, 2, 2, 2 }, calc.GetOperationStrings().Select(s => { calc.UpdateOperation(3, calc.String2OpeType(s)); return calc.GetCalcOperation(3).m_FactNum; }).ToArray());
            Set(calc, 0, "x-y", Constant(7.5m), Constant(2.5m));
            Set(calc, 1, "x*y", Result(0, 1m, CalcFactor.UnaryOpeType.none), Constant(3m));
            Set(calc, 2, "x+y", Result(1, 1m, CalcFactor.UnaryOpeType.none), Constant(-20m));
            calc.UpdateOperation(3, Calculator.OpeType.INVALID);

            calc.ExecAllCalc();
            // Worked: 7.5 − 2.5 = 5.000; 5.000 × 3 = 15.000; 15.000 + (−20) = −5.000. Row 3 has no
            // operation and adds no field.
            Assert.Equal(",5.000,15.000,-5.000", calc.GetCalcDataCsvString());
            // Row 1 uses row 0's result, so row 0 is in use. No row uses row 2.
            Assert.True(calc.CheckRelation(0));
            Assert.False(calc.CheckRelation(2));
            calc.SetCalcEnable(1, false);
            // With row 1 disabled, no enabled row depends on row 0 any more.
            Assert.False(calc.CheckRelation(0));
            calc.ExecAllCalc();
            // Only row 0's 5.000 is still a number once row 1 is disabled.
            Assert.Equal(",5.000,", calc.GetCalcDataCsvString());
        }

        [Fact]
        public void DivisionByZeroAndLogarithmOfANegativeValueGiveNoNumberAndNoCrash()
        {
            Calculator calc = new Calculator(2, new CCommTargets(8));
            Set(calc, 0, "x/y", Constant(1m), Constant(0m));
            Set(calc, 1, "x", Constant(-5m, CalcFactor.UnaryOpeType.log));

            calc.ExecAllCalc();
            // 1 / 0 and log(−5) must each show the no-number text instead of throwing.
            Assert.Equal("-----", calc.GetCalcOperation(0).GetResultValueString(true, true));
            Assert.Equal("-----", calc.GetCalcOperation(1).GetResultValueString(true, true));
            Assert.Equal("-----", calc.GetCalcOperation(1).m_Factor1.GetValueStringEng());
            // Both rows save, but neither has a number, so both fields are empty.
            Assert.Equal(",,", calc.GetCalcDataCsvString());
        }

        [Fact]
        public void AConstantIsTheFunctionOfItsValueAndAnOperandTheMultiplierTimesTheFunction()
        {
            Calculator calc = new Calculator(3, new CCommTargets(8));
            Set(calc, 0, "x+y", Constant(16m, CalcFactor.UnaryOpeType.sqrt), Constant(30m, CalcFactor.UnaryOpeType.sin));
            Set(calc, 1, "x", Result(0, 2.5m, CalcFactor.UnaryOpeType.square));
            Set(calc, 2, "x", Result(1, -1m, CalcFactor.UnaryOpeType.reciprocal));

            calc.ExecAllCalc();
            // Worked: sqrt(16) + sin(30) = 4 + 0.5 = 4.500, so sin takes degrees. Then 2.5 × 4.5²
            // = 2.5 × 20.25 = 50.625. Then −1 × 1/50.625 ≈ −0.01975, which shows as −0.020 with 3
            // decimals.
            Assert.Equal(",4.500,50.625,-0.020", calc.GetCalcDataCsvString());
            Assert.Equal("1/", CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.reciprocal));
            Assert.Equal("dB", CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.dB));
            Assert.Equal(string.Empty, CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.none));
        }

        [Fact]
        public void AHarmonicOperandIsTheSumOfTheChosenOrdersInsideTheLimits()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3337"))
            {
                CCommTargets targets = new CCommTargets(8);
                targets.SetTarget(0, instrument.Target);
                Calculator calc = new Calculator(1, targets);
                int grp = instrument.Target.GetHarmonicGourpNo();
                CalcFactor u = new CalcFactor(instrument.Target, new CDispSetting.MEAS_ITEM_LIST_ELEMENT(0, grp, 0, 0, 0));
                HARM_ORD_RANGE range = u.HarmOrd;
                // The order range is read from the factor, changed, and assigned back so that the
                // factor holds it.
                range.lower = 2;
                range.upper = 1000;
                range.sel = HARM_ORD_RANGE.ORD_SEL.ODD;
                u.HarmOrd = range;
                Set(calc, 0, "x", u);

                // The simulator's voltage has 2 %, 3 % and 1 % of 100 V at orders 3, 5 and 7.
                Assert.True(calc.StandbyCalculation(0, true));
                // Odd orders from 2 upward, limited by the target's highest order, leave 3, 5 and
                // 7. Their levels are 2 + 3 + 1 = 6 V.
                Assert.InRange(double.Parse(u.GetValueStringEng()), 5.9, 6.1);
            }
        }

        [Fact]
        public void AHarmonicOperandPickedInTheDialogKeepsItsOrdersInsideTheTargetsOrders()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3337"))
            {
                CCommTargets targets = new CCommTargets(8);
                targets.SetTarget(0, instrument.Target);
                Calculator calc = new Calculator(1, targets);
                using (CalcItemSetting dialog = new CalcItemSetting(0, 0, calc))
                {
                    dialog.Show();
                    Application.DoEvents();
                    Entry(Find<Button>(dialog, "btnCalcItem").ContextMenuStrip.Items, "A", "Harmonics", "Uharm", "CH1").PerformClick();
                    // Lower order 1 with the target's orders 1 to 50 gives 50 orders in the label,
                    // and 50 becomes the stored upper order.
                    Find<NumericUpDown>(dialog, "numudHarmOrdLower").Value = 1;

                    // Orders 1 to 50 of the PW3337.
                    Assert.Equal("50", Find<Label>(dialog, "lblHarmOrdNumData").Text);
                    Find<Button>(dialog, "btnAccept").PerformClick();
                    Assert.Equal(50u, calc.GetCalcOperation(0).GetFactor(0).HarmOrd.upper);
                }
            }
        }

        [Fact]
        public void AResultIsShownWithTheChosenPrefixDecimalsAndUnit()
        {
            Calculator calc = new Calculator(1, new CCommTargets(8));
            Set(calc, 0, "x", Constant(1234.5m));
            CalcOperationBase operation = calc.GetCalcOperation(0);
            // Prefix k is exponent 3, and 2 decimals are kept. Worked: 1234.5 / 10³ = 1.2345,
            // which shows as 1.23 and gets the unit kW.
            operation.m_ResultValueBkup.m_ExpDisp = Exp3Value.SubUnit2Exp("k");
            operation.m_ResultValueBkup.m_Keta = 2;
            operation.m_UnitStringManual = "W";

            calc.ExecAllCalc();
            Assert.Equal("1.23 kW", operation.GetResultValueString(true, true));
            // The CSV field carries the scaled number without prefix or unit.
            Assert.Equal(",1.23", calc.GetCalcDataCsvString());
            Assert.Equal("kW", operation.UnitString);
            Assert.Equal("1.23k", operation.m_ResultValueBkup.GetValueStringEng());
            // Each prefix maps to its power of ten, and Exp2SubUnit maps back.
            Assert.Equal(new[] { -3, 0, 3, 6, 9 }, new[] { "m", "", "k", "M", "G" }.Select(Exp3Value.SubUnit2Exp).ToArray());
            Assert.Equal(new[] { "m", "", "k", "M", "G" }, new[] { -3, 0, 3, 6, 9 }.Select(Exp3Value.Exp2SubUnit).ToArray());
        }
    }
}
