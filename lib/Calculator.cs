using System;
using System.Globalization;

namespace HIOKI_PWlink
{
    /// <summary>
    /// The user's calculations over measured values: a fixed number of operations (CAL1, CAL2,
    /// ...), each combining one or two operands. Stored in the user settings; the targets it
    /// refers to are attached again by Repair after loading.
    /// </summary>
    [Serializable]
    public class Calculator
    {
        /// <summary>
        /// Kind of operation. The order is the order of GetOperationStrings.
        /// </summary>
        public enum OpeType
        {
            /// <summary>
            /// No operation
            /// </summary>
            INVALID = 0,
            /// <summary>
            /// x
            /// </summary>
            X,
            /// <summary>
            /// x + y
            /// </summary>
            ADD,
            /// <summary>
            /// x - y
            /// </summary>
            SUB,
            /// <summary>
            /// x * y
            /// </summary>
            MUL,
            /// <summary>
            /// x / y
            /// </summary>
            DIV,
        }

        /// <summary>
        /// Text of each OpeType, indexed by its value
        /// </summary>
        private static readonly string[] s_OperationStrings = { "----", "x", "x+y", "x-y", "x*y", "x/y" };

        /// <summary>
        /// Number of operands of each OpeType, indexed by its value
        /// </summary>
        private static readonly int[] s_OperationFactNum = { 0, 1, 2, 2, 2, 2 };

        /// <summary>
        /// Targets the operands refer to by slot. Not stored; Repair attaches it after loading.
        /// </summary>
        [NonSerialized]
        public CCommTargets m_CommTargets;

        /// <summary>
        /// The operations; every entry below m_CalcNum is set.
        /// </summary>
        public CalcOperationBase[] m_Operations;

        /// <summary>
        /// Number of operations
        /// </summary>
        public int m_CalcNum;

        /// <summary>
        /// Constructor: calc_num operations, all disabled and without operation.
        /// </summary>
        /// <param name="calc_num">number of operations</param>
        /// <param name="comm_targets">targets the operands refer to</param>
        public Calculator(int calc_num, CCommTargets comm_targets)
        {
            m_CommTargets = comm_targets;
            m_CalcNum = 0;
            m_Operations = new CalcOperationBase[0];
            Repair(calc_num, comm_targets);
        }

        /// <summary>
        /// Makes a loaded calculator usable: attaches the targets, keeps calc_num operations
        /// (adding disabled ones or dropping the last ones), points the measured operands at the
        /// targets in their slots and registers with those targets the items the operands need.
        /// An operand whose slot holds no registered target, whose item the target does not
        /// have, or that refers to a result of its own or a later row is removed. Results are
        /// not kept across a load.
        /// </summary>
        /// <param name="calc_num">number of operations to keep</param>
        /// <param name="comm_targets">targets the operands refer to</param>
        public void Repair(int calc_num, CCommTargets comm_targets)
        {
            m_CommTargets = comm_targets;

            CalcOperationBase[] operations = new CalcOperationBase[calc_num];
            for (int i = 0; i < calc_num; i++)
            {
                CalcOperationBase operation = null;
                if (m_Operations != null && i < m_Operations.Length)
                {
                    operation = m_Operations[i];
                }
                if (operation == null)
                {
                    operation = new CalcOperationBase(i);
                }
                operations[i] = operation;
            }
            m_Operations = operations;
            m_CalcNum = calc_num;

            for (int i = 0; i < m_CalcNum; i++)
            {
                CalcOperationBase operation = m_Operations[i];
                operation.Repair(i);
                operation.m_Factor1 = RepairFactor(operation.m_Factor1, i);
                operation.m_Factor2 = RepairFactor(operation.m_Factor2, i);
            }

            ClearFactorCommSetting();
            UpdateFactorCommSetting();
        }

        /// <summary>
        /// An operand of row calc_no made usable after loading, or null when it can no longer
        /// be used. A measured operand is pointed at the target in its slot.
        /// </summary>
        private CalcFactor RepairFactor(CalcFactor factor, int calc_no)
        {
            if (factor == null)
            {
                return null;
            }
            factor.m_Exp3Value = null;
            if (factor.IsCalcResultFactor)
            {
                if (factor.m_GrpNo < 0 || factor.m_GrpNo >= calc_no)
                {
                    factor = null;
                }
            }
            else if (factor.IsMeasFactor)
            {
                CCommTarget target = GetTarget(factor.m_TargetNo);
                factor.m_CommTarget = target;
                if (target == null || !target.IsAliveTarget()
                    || (target.GetGroupNum() > 0 && factor.GetMeasItem() == null))
                {
                    factor = null;
                }
            }
            else if (!factor.IsConstFactor)
            {
                factor = null;
            }
            return factor;
        }

        /// <summary>
        /// Target in a slot; null when there is none.
        /// </summary>
        private CCommTarget GetTarget(int target_no)
        {
            CCommTarget target = null;
            if (m_CommTargets != null && m_CommTargets.m_CommTarget != null
                && target_no >= 0 && target_no < m_CommTargets.m_TargetNum
                && target_no < m_CommTargets.m_CommTarget.Length)
            {
                target = m_CommTargets.m_CommTarget[target_no];
            }
            return target;
        }

        /// <summary>
        /// Number of operations whose result is saved to file (enabled and with file save on).
        /// </summary>
        public int FileSaveCalcNum
        {
            get
            {
                int num = 0;
                for (int i = 0; i < m_CalcNum; i++)
                {
                    CalcOperationBase operation = m_Operations[i];
                    if (operation != null && operation.Enable && operation.m_FileSaveEnable)
                    {
                        num++;
                    }
                }
                return num;
            }
        }

        /// <summary>
        /// One operation; null outside 0..m_CalcNum-1.
        /// </summary>
        public CalcOperationBase GetCalcOperation(int calc_no)
        {
            CalcOperationBase operation = null;
            if (calc_no >= 0 && calc_no < m_CalcNum)
            {
                operation = m_Operations[calc_no];
            }
            return operation;
        }

        /// <summary>
        /// Texts of all kinds of operation, in OpeType order.
        /// </summary>
        public string[] GetOperationStrings()
        {
            return (string[])s_OperationStrings.Clone();
        }

        /// <summary>
        /// Kind of operation of a text from GetOperationStrings; INVALID for any other text.
        /// </summary>
        public OpeType String2OpeType(string ope_string)
        {
            OpeType ope_type = OpeType.INVALID;
            int index = Array.IndexOf(s_OperationStrings, ope_string);
            if (index >= 0)
            {
                ope_type = (OpeType)index;
            }
            return ope_type;
        }

        /// <summary>
        /// Text of a kind of operation.
        /// </summary>
        internal static string OpeType2String(OpeType ope_type)
        {
            return s_OperationStrings[(int)ope_type];
        }

        /// <summary>
        /// Number of operands of a kind of operation.
        /// </summary>
        internal static int OpeTypeFactNum(OpeType ope_type)
        {
            return s_OperationFactNum[(int)ope_type];
        }

        /// <summary>
        /// Sets the kind of operation of a row. The operands stay when the kind does not change;
        /// otherwise operands the new kind does not use are removed, and the result is cleared.
        /// </summary>
        public void UpdateOperation(int calc_no, OpeType ope_type)
        {
            CalcOperationBase operation = m_Operations[calc_no];
            if (operation.m_OpeType != ope_type)
            {
                operation.SetOpeType(ope_type);
                if (operation.m_FactNum < 2)
                {
                    operation.m_Factor2 = null;
                }
                if (operation.m_FactNum < 1)
                {
                    operation.m_Factor1 = null;
                }
                operation.ClearResult();
            }
        }

        /// <summary>
        /// Sets both operands of a row; null removes an operand. The objects themselves are kept.
        /// </summary>
        public void SetCalcFactor(int calc_no, CalcFactor factor1, CalcFactor factor2)
        {
            CalcOperationBase operation = m_Operations[calc_no];
            operation.m_Factor1 = factor1;
            operation.m_Factor2 = factor2;
            operation.ClearResult();
        }

        /// <summary>
        /// Sets the label of a row; null is taken as no label.
        /// </summary>
        public void SetLabelString(int calc_no, string label)
        {
            m_Operations[calc_no].m_InfoString = label ?? string.Empty;
        }

        /// <summary>
        /// Enables or disables a row.
        /// </summary>
        public void SetCalcEnable(int calc_no, bool enable)
        {
            m_Operations[calc_no].m_ExecEnable = enable;
            if (!enable)
            {
                m_Operations[calc_no].ClearResult();
            }
        }

        /// <summary>
        /// Sets whether the result of a row is saved to file.
        /// </summary>
        public void SetFileSaveEnable(int calc_no, bool enable)
        {
            m_Operations[calc_no].m_FileSaveEnable = enable;
        }

        /// <summary>
        /// Whether another enabled operation uses the result of this row as an operand.
        /// </summary>
        public bool CheckRelation(int calc_no)
        {
            bool related = false;
            for (int i = 0; i < m_CalcNum && !related; i++)
            {
                CalcOperationBase operation = m_Operations[i];
                if (i == calc_no || operation == null || !operation.Enable)
                {
                    continue;
                }
                for (int fact_no = 0; fact_no < operation.m_FactNum; fact_no++)
                {
                    CalcFactor factor = operation.GetFactor(fact_no);
                    if (factor != null && factor.IsCalcResultFactor && factor.m_GrpNo == calc_no)
                    {
                        related = true;
                    }
                }
            }
            return related;
        }

        /// <summary>
        /// Fetches the current values of the operands of a row, reading measured items from their
        /// instruments and working out again the earlier results the row uses. Returns
        /// true when every operand the operation uses is set and has a value.
        /// </summary>
        /// <param name="calc_no">row</param>
        /// <param name="is_default_image">passed by the calculation setting; the values are
        /// fetched the same way either way</param>
        public bool StandbyCalculation(int calc_no, bool is_default_image)
        {
            bool ready = false;
            CalcOperationBase operation = GetCalcOperation(calc_no);
            if (operation != null && operation.m_FactNum > 0)
            {
                ready = true;
                for (int fact_no = 0; fact_no < operation.m_FactNum; fact_no++)
                {
                    CalcFactor factor = operation.GetFactor(fact_no);
                    if (factor == null)
                    {
                        ready = false;
                        continue;
                    }
                    UpdateCalculationFactor(factor, true, true);
                    if (factor.m_Exp3Value == null)
                    {
                        ready = false;
                    }
                }
            }
            return ready;
        }

        /// <summary>
        /// Works out the current value of one operand: multiplier × unary(raw value), where the
        /// raw value of a measured item is its latest measured value (a harmonic item: the sum of
        /// the chosen orders of its order range) and that of a result operand the result of the
        /// earlier row; a constant is unary(Constant). The value stays null when the raw value is
        /// missing.
        /// </summary>
        /// <param name="factor">operand</param>
        /// <param name="clear">true clears the old value first</param>
        /// <param name="force">true reads a measured item from its instrument first, and works
        /// out an earlier result again</param>
        public void UpdateCalculationFactor(CalcFactor factor, bool clear, bool force)
        {
            if (factor == null)
            {
                return;
            }
            if (clear)
            {
                factor.m_Exp3Value = null;
            }

            double raw = 0.0;
            bool found = false;
            if (factor.IsConstFactor)
            {
                raw = (double)factor.Constant;
                found = true;
            }
            else if (factor.IsCalcResultFactor)
            {
                CalcOperationBase source = GetCalcOperation(factor.m_GrpNo);
                if (source != null)
                {
                    if (force && source.Enable)
                    {
                        if (StandbyCalculation(factor.m_GrpNo, true))
                        {
                            source.ExecOperation();
                        }
                    }
                    if (source.m_Result.m_Exp3Value != null)
                    {
                        raw = source.m_Result.m_Exp3Value.m_Value;
                        found = true;
                    }
                }
            }
            else if (factor.IsMeasFactor)
            {
                // The target now in the slot: a slot may have been given a new target object.
                CCommTarget target = GetTarget(factor.m_TargetNo);
                if (target != null)
                {
                    factor.m_CommTarget = target;
                }
                found = (factor.m_CommTarget != null) && factor.ReadMeasValue(force, out raw);
            }

            if (found)
            {
                double value = CalcFactor.ExecUnaryOperation(factor.OpeType, raw);
                if (!factor.IsConstFactor)
                {
                    value = (double)factor.Constant * value;
                }
                factor.m_Exp3Value = Exp3Value.FromValue(value);
            }
        }

        /// <summary>
        /// Removes from the targets the items the operands asked them to send.
        /// </summary>
        public void ClearFactorCommSetting()
        {
            if (m_CommTargets == null || m_CommTargets.m_CommTarget == null)
            {
                return;
            }
            for (int target_no = 0; target_no < m_CommTargets.m_TargetNum; target_no++)
            {
                CCommTarget target = GetTarget(target_no);
                if (target != null)
                {
                    target.ClearCalcFactorItems();
                }
            }
        }

        /// <summary>
        /// Registers with the targets the items the measured operands of enabled operations need
        /// (one entry per channel, data type and, for a harmonic item, each chosen order), so
        /// that the targets read them every cycle and count as calculation targets.
        /// </summary>
        public void UpdateFactorCommSetting()
        {
            for (int i = 0; i < m_CalcNum; i++)
            {
                CalcOperationBase operation = m_Operations[i];
                if (operation == null || !operation.Enable)
                {
                    continue;
                }
                for (int fact_no = 0; fact_no < operation.m_FactNum; fact_no++)
                {
                    CalcFactor factor = operation.GetFactor(fact_no);
                    if (factor == null || !factor.IsMeasFactor)
                    {
                        continue;
                    }
                    CCommTarget target = GetTarget(factor.m_TargetNo);
                    if (target != null)
                    {
                        factor.m_CommTarget = target;
                        target.AddCalcFactorItems(factor.GetMeasItemElements());
                    }
                }
            }
        }

        /// <summary>
        /// Runs every enabled operation, in row order, on the latest measured values, so that a
        /// row using an earlier row's result gets the result of this cycle. A row whose operand
        /// has no value has no result.
        /// </summary>
        public void ExecAllCalc()
        {
            for (int i = 0; i < m_CalcNum; i++)
            {
                CalcOperationBase operation = m_Operations[i];
                if (operation == null)
                {
                    continue;
                }
                if (!operation.Enable)
                {
                    operation.ClearResult();
                    continue;
                }
                for (int fact_no = 0; fact_no < operation.m_FactNum; fact_no++)
                {
                    UpdateCalculationFactor(operation.GetFactor(fact_no), true, false);
                }
                operation.ExecOperation();
            }
        }

        /// <summary>
        /// Results of the operations saved to file, each with its own leading CSV delimiter;
        /// an empty string when none is saved.
        /// </summary>
        public string GetCalcDataCsvString()
        {
            string delim = NumStringUtility.GetCsvDelim();
            string csv = string.Empty;
            for (int i = 0; i < m_CalcNum; i++)
            {
                CalcOperationBase operation = m_Operations[i];
                if (operation != null && operation.Enable && operation.m_FileSaveEnable)
                {
                    csv += delim + operation.GetResultValueString(false, false);
                }
            }
            return csv;
        }
    }

    /// <summary>
    /// One calculation (a row of the calculation setting): its kind of operation, operands,
    /// result and how the result is shown.
    /// </summary>
    [Serializable]
    public class CalcOperationBase
    {
        /// <summary>
        /// Text shown for a result that is not a number (for example after a division by zero
        /// or the logarithm of a negative value)
        /// </summary>
        internal const string INVALID_VALUE_STRING = "-----";

        /// <summary>
        /// ID, "CAL1" for the first row
        /// </summary>
        public string m_IdString;

        /// <summary>
        /// Label given by the user
        /// </summary>
        public string m_InfoString = string.Empty;

        /// <summary>
        /// Whether the row is switched on
        /// </summary>
        public bool m_ExecEnable = false;

        /// <summary>
        /// Whether the result is saved to file
        /// </summary>
        public bool m_FileSaveEnable = false;

        /// <summary>
        /// Kind of operation
        /// </summary>
        public Calculator.OpeType m_OpeType = Calculator.OpeType.INVALID;

        /// <summary>
        /// Text of the kind of operation, as in Calculator.GetOperationStrings
        /// </summary>
        public string m_OperationString;

        /// <summary>
        /// Number of operands the operation uses (0 to 2)
        /// </summary>
        public int m_FactNum = 0;

        /// <summary>
        /// First operand (x); null when not set
        /// </summary>
        public CalcFactor m_Factor1 = null;

        /// <summary>
        /// Second operand (y); null when not set
        /// </summary>
        public CalcFactor m_Factor2 = null;

        /// <summary>
        /// Result, usable as an operand of later rows. Never null; its m_Exp3Value is null while
        /// there is no result.
        /// </summary>
        public CalcFactor m_Result;

        /// <summary>
        /// Last result and its display settings (prefix, decimals). Never null.
        /// </summary>
        public Exp3Value m_ResultValueBkup = new Exp3Value();

        /// <summary>
        /// Unit text given by the user
        /// </summary>
        public string m_UnitStringManual = string.Empty;

        /// <summary>
        /// Constructor: a disabled row without operation.
        /// </summary>
        /// <param name="calc_no">row, from 0</param>
        internal CalcOperationBase(int calc_no)
        {
            m_IdString = "CAL" + (calc_no + 1).ToString();
            m_Result = new CalcFactor(null, new CDispSetting.MEAS_ITEM_LIST_ELEMENT(CalcFactor.CALC_RESULT_TARGET_NO, calc_no));
            SetOpeType(Calculator.OpeType.INVALID);
        }

        /// <summary>
        /// Makes a loaded row usable: fills what a stored row may lack and forgets its result.
        /// </summary>
        /// <param name="calc_no">row, from 0</param>
        internal void Repair(int calc_no)
        {
            m_IdString = "CAL" + (calc_no + 1).ToString();
            if (m_InfoString == null)
            {
                m_InfoString = string.Empty;
            }
            if (m_UnitStringManual == null)
            {
                m_UnitStringManual = string.Empty;
            }
            if (m_ResultValueBkup == null)
            {
                m_ResultValueBkup = new Exp3Value();
            }
            if (m_Result == null)
            {
                m_Result = new CalcFactor(null, new CDispSetting.MEAS_ITEM_LIST_ELEMENT(CalcFactor.CALC_RESULT_TARGET_NO, calc_no));
            }
            if (!Enum.IsDefined(typeof(Calculator.OpeType), m_OpeType))
            {
                m_OpeType = Calculator.OpeType.INVALID;
            }
            SetOpeType(m_OpeType);
            ClearResult();
        }

        /// <summary>
        /// Whether the operation runs: switched on and with a kind of operation.
        /// </summary>
        public bool Enable
        {
            get { return m_ExecEnable && m_OpeType != Calculator.OpeType.INVALID; }
        }

        /// <summary>
        /// Unit shown with the result: the SI prefix chosen for the result followed by the unit
        /// text given by the user, for example "kW". Empty when neither is set.
        /// </summary>
        public string UnitString
        {
            get { return Exp3Value.Exp2SubUnit(m_ResultValueBkup.m_ExpDisp) + m_UnitStringManual; }
        }

        /// <summary>
        /// Sets the kind of operation with its text and operand count.
        /// </summary>
        internal void SetOpeType(Calculator.OpeType ope_type)
        {
            m_OpeType = ope_type;
            m_OperationString = Calculator.OpeType2String(ope_type);
            m_FactNum = Calculator.OpeTypeFactNum(ope_type);
        }

        /// <summary>
        /// Operand: 0 x, 1 y; null for any other number or when not set.
        /// </summary>
        public CalcFactor GetFactor(int fact_no)
        {
            CalcFactor factor = null;
            if (fact_no == 0)
            {
                factor = m_Factor1;
            }
            else if (fact_no == 1)
            {
                factor = m_Factor2;
            }
            return factor;
        }

        /// <summary>
        /// Text of an operand (0 x, 1 y); empty when not set.
        /// </summary>
        public string GetFactInfoString(int fact_no)
        {
            CalcFactor factor = GetFactor(fact_no);
            string info = string.Empty;
            if (factor != null && factor.m_InfoString != null)
            {
                info = factor.m_InfoString;
            }
            return info;
        }

        /// <summary>
        /// Runs the operation on the current values of the given operands and stores the result
        /// with the row's prefix and decimals; also keeps it as the last result. Returns false,
        /// and clears the result, when an operand the operation uses is missing or has no value.
        /// A division by zero or a function outside its domain gives a result that is not a
        /// number, shown as "-----".
        /// </summary>
        public bool ExecOperation(CalcFactor factor1, CalcFactor factor2)
        {
            bool done = false;
            double x = 0.0;
            double y = 0.0;
            bool ready = m_FactNum > 0;
            if (m_FactNum >= 1)
            {
                ready &= (factor1 != null && factor1.m_Exp3Value != null);
                if (ready)
                {
                    x = factor1.m_Exp3Value.m_Value;
                }
            }
            if (m_FactNum >= 2)
            {
                ready &= (factor2 != null && factor2.m_Exp3Value != null);
                if (ready)
                {
                    y = factor2.m_Exp3Value.m_Value;
                }
            }

            if (ready)
            {
                double result;
                switch (m_OpeType)
                {
                    case Calculator.OpeType.X:
                        result = x;
                        break;
                    case Calculator.OpeType.ADD:
                        result = x + y;
                        break;
                    case Calculator.OpeType.SUB:
                        result = x - y;
                        break;
                    case Calculator.OpeType.MUL:
                        result = x * y;
                        break;
                    case Calculator.OpeType.DIV:
                        result = x / y;
                        break;
                    default:
                        result = double.NaN;
                        break;
                }
                m_ResultValueBkup.m_Value = result;
                m_Result.m_Exp3Value = m_ResultValueBkup.Copy();
                done = true;
            }
            else
            {
                ClearResult();
            }
            return done;
        }

        /// <summary>
        /// Runs the operation on the current values of its own operands and stores the result.
        /// </summary>
        public bool ExecOperation()
        {
            return ExecOperation(m_Factor1, m_Factor2);
        }

        /// <summary>
        /// Result as text, scaled to the row's SI prefix with its number of decimals, for
        /// example "1.235" or with the unit "1.235 kW". Empty while there is no result. A result
        /// that is not a number is "-----" when omit is true (the displays) and empty when it is
        /// false (the CSV file).
        /// </summary>
        /// <param name="with_unit">true appends a space and UnitString</param>
        /// <param name="omit">true shows a result that is not a number as "-----"</param>
        public string GetResultValueString(bool with_unit, bool omit)
        {
            string text = string.Empty;
            Exp3Value value = m_Result.m_Exp3Value;
            if (value != null)
            {
                if (value.IsValid)
                {
                    text = value.GetScaledValueString();
                    string unit = UnitString;
                    if (with_unit && !string.IsNullOrEmpty(unit))
                    {
                        text += " " + unit;
                    }
                }
                else if (omit)
                {
                    text = INVALID_VALUE_STRING;
                }
            }
            return text;
        }

        /// <summary>
        /// Forgets the result.
        /// </summary>
        public void ClearResult()
        {
            m_Result.m_Exp3Value = null;
        }
    }

    /// <summary>
    /// One operand of a calculation: a measured item of a target (with a multiplier, a unary
    /// function and, for harmonic items, an order range), the result of an earlier calculation,
    /// or a constant.
    /// </summary>
    [Serializable]
    public class CalcFactor
    {
        /// <summary>
        /// Unary function applied to the operand. Angles of the trigonometric functions are in
        /// degrees, as the instruments give phase angles.
        /// </summary>
        public enum UnaryOpeType
        {
            /// <summary>none</summary>
            none = 0,
            /// <summary>absolute value</summary>
            abs,
            /// <summary>square root</summary>
            sqrt,
            /// <summary>common logarithm (as the log key of a calculator)</summary>
            log,
            /// <summary>common logarithm</summary>
            log10,
            /// <summary>natural logarithm</summary>
            ln,
            /// <summary>exponential function</summary>
            exp,
            /// <summary>decibel: 20 × log10(x)</summary>
            dB,
            /// <summary>sine of an angle in degrees</summary>
            sin,
            /// <summary>cosine of an angle in degrees</summary>
            cos,
            /// <summary>tangent of an angle in degrees</summary>
            tan,
            /// <summary>hyperbolic sine</summary>
            sinh,
            /// <summary>hyperbolic cosine</summary>
            cosh,
            /// <summary>hyperbolic tangent</summary>
            tanh,
            /// <summary>arcsine in degrees</summary>
            asin,
            /// <summary>arccosine in degrees</summary>
            acos,
            /// <summary>arctangent in degrees</summary>
            atan,
            /// <summary>square</summary>
            square,
            /// <summary>reciprocal</summary>
            reciprocal,
        }

        /// <summary>
        /// target_no of an operand that is the result of an earlier calculation
        /// </summary>
        internal const int CALC_RESULT_TARGET_NO = 1000;

        /// <summary>
        /// target_no of a constant operand
        /// </summary>
        internal const int CONSTANT_TARGET_NO = 1100;

        /// <summary>
        /// Target of a measured operand. Not stored; the calculator attaches it after loading.
        /// </summary>
        [NonSerialized]
        public CCommTarget m_CommTarget;

        /// <summary>
        /// Target slot, or 1000 (calculation result) or 1100 (constant)
        /// </summary>
        public int m_TargetNo;

        /// <summary>
        /// Group of a measured operand; the calculation number of a result operand
        /// </summary>
        public int m_GrpNo;

        /// <summary>
        /// Current value; null while there is none.
        /// </summary>
        public Exp3Value m_Exp3Value = null;

        /// <summary>
        /// Full text of the operand
        /// </summary>
        public string m_InfoString = string.Empty;

        /// <summary>
        /// Text of the operand without multiplier and function
        /// </summary>
        public string m_InfoStringBase = string.Empty;

        private int m_ItemNo;
        private int m_Ch;
        private int m_Type;
        private decimal m_Constant = 1.0m;
        private UnaryOpeType m_OpeType = UnaryOpeType.none;
        private HARM_ORD_RANGE m_HarmOrd;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="comm_target">target of a measured operand; null for a result or constant</param>
        /// <param name="meas_item_info">the item: target_no is the slot, 1000 or 1100</param>
        public CalcFactor(CCommTarget comm_target, CDispSetting.MEAS_ITEM_LIST_ELEMENT meas_item_info)
        {
            m_CommTarget = comm_target;
            m_TargetNo = meas_item_info.target_no;
            m_GrpNo = meas_item_info.group;
            m_ItemNo = meas_item_info.item_no;
            m_Ch = meas_item_info.ch;
            m_Type = meas_item_info.type;
            if (comm_target != null)
            {
                m_HarmOrd = comm_target.m_HarmOrd;
            }
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public CalcFactor(CalcFactor original)
        {
            m_CommTarget = original.m_CommTarget;
            m_TargetNo = original.m_TargetNo;
            m_GrpNo = original.m_GrpNo;
            m_Exp3Value = original.m_Exp3Value == null ? null : original.m_Exp3Value.Copy();
            m_InfoString = original.m_InfoString;
            m_InfoStringBase = original.m_InfoStringBase;
            m_ItemNo = original.m_ItemNo;
            m_Ch = original.m_Ch;
            m_Type = original.m_Type;
            m_Constant = original.m_Constant;
            m_OpeType = original.m_OpeType;
            m_HarmOrd = original.m_HarmOrd;
        }

        /// <summary>
        /// Multiplier of a measured or result operand; the value of a constant.
        /// </summary>
        public decimal Constant
        {
            get { return m_Constant; }
            set { m_Constant = value; }
        }

        /// <summary>
        /// Unary function applied to the operand
        /// </summary>
        public UnaryOpeType OpeType
        {
            get { return m_OpeType; }
            set { m_OpeType = value; }
        }

        /// <summary>
        /// Harmonic orders aggregated for a harmonic item
        /// </summary>
        public HARM_ORD_RANGE HarmOrd
        {
            get { return m_HarmOrd; }
            set { m_HarmOrd = value; }
        }

        /// <summary>
        /// Whether the operand is a constant
        /// </summary>
        public bool IsConstFactor
        {
            get { return m_TargetNo == CONSTANT_TARGET_NO; }
        }

        /// <summary>
        /// Whether the operand is a measured item of a target
        /// </summary>
        public bool IsMeasFactor
        {
            get { return m_TargetNo >= 0 && m_TargetNo != CALC_RESULT_TARGET_NO && m_TargetNo != CONSTANT_TARGET_NO; }
        }

        /// <summary>
        /// Whether the operand is the result of an earlier calculation
        /// </summary>
        internal bool IsCalcResultFactor
        {
            get { return m_TargetNo == CALC_RESULT_TARGET_NO; }
        }

        /// <summary>
        /// Whether the operand is a harmonic item, whose value sums the orders of HarmOrd.
        /// </summary>
        private bool IsHarmFactor
        {
            get { return IsMeasFactor && m_CommTarget != null && m_CommTarget.IsHarmonicGourp(m_GrpNo); }
        }

        /// <summary>
        /// Item of a measured operand; null for other operands or when the target does not have
        /// it.
        /// </summary>
        internal CMeasItem GetMeasItem()
        {
            CMeasItem item = null;
            if (IsMeasFactor && m_CommTarget != null)
            {
                item = m_CommTarget.GetMeasItem(m_GrpNo, m_ItemNo);
            }
            return item;
        }

        /// <summary>
        /// Harmonic orders of HarmOrd that count: lower..upper, brought inside the range's limits,
        /// filtered by sel.
        /// </summary>
        private int[] GetOrders()
        {
            HARM_ORD_RANGE range = m_HarmOrd;
            range.Normalize(true);
            int[] orders = new int[Math.Max(0, range.ItemNum)];
            int index = 0;
            for (long order = range.lower; order <= range.upper && index < orders.Length; order++)
            {
                if (range.sel == HARM_ORD_RANGE.ORD_SEL.EVEN && (order % 2) != 0)
                {
                    continue;
                }
                if (range.sel == HARM_ORD_RANGE.ORD_SEL.ODD && (order % 2) == 0)
                {
                    continue;
                }
                orders[index++] = (int)order;
            }
            return orders;
        }

        /// <summary>
        /// The measured items a measured operand needs from its target: its channel and data
        /// type, once per chosen order for a harmonic item (ord 0 otherwise). Empty for other
        /// operands.
        /// </summary>
        internal CDispSetting.MEAS_ITEM_LIST_ELEMENT[] GetMeasItemElements()
        {
            CDispSetting.MEAS_ITEM_LIST_ELEMENT[] elements = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[0];
            if (IsMeasFactor)
            {
                int[] orders = IsHarmFactor ? GetOrders() : new int[] { 0 };
                elements = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[orders.Length];
                for (int i = 0; i < orders.Length; i++)
                {
                    elements[i] = new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_TargetNo, m_GrpNo, m_ItemNo, m_Ch, m_Type, orders[i]);
                }
            }
            return elements;
        }

        /// <summary>
        /// Latest measured value of a measured operand, before multiplier and function: the
        /// item's value on its channel and data type, or for a harmonic item the sum over the
        /// chosen orders. False when the item or a value is missing.
        /// </summary>
        /// <param name="force">true reads the item from the instrument first</param>
        /// <param name="raw">the value</param>
        internal bool ReadMeasValue(bool force, out double raw)
        {
            raw = 0.0;
            bool found = false;
            CMeasItem item = GetMeasItem();
            if (item != null)
            {
                CDispSetting.MEAS_ITEM_LIST_ELEMENT[] elements = GetMeasItemElements();
                if (force)
                {
                    m_CommTarget.ReadCalcFactorItems(elements);
                }
                lock (m_CommTarget.GetMeasDataSyncObject())
                {
                    found = elements.Length > 0;
                    foreach (CDispSetting.MEAS_ITEM_LIST_ELEMENT element in elements)
                    {
                        double value = item.GetMeasValue(element.ch, element.type, element.ord);
                        if (double.IsNaN(value))
                        {
                            found = false;
                            break;
                        }
                        raw += value;
                    }
                }
            }
            if (!found)
            {
                raw = 0.0;
            }
            return found;
        }

        /// <summary>
        /// A unary function of a value. A value outside the function's domain (the square root
        /// or logarithm of a negative value, the reciprocal of zero) gives NaN or an infinity,
        /// never an exception.
        /// </summary>
        internal static double ExecUnaryOperation(UnaryOpeType ope_type, double x)
        {
            const double deg2rad = Math.PI / 180.0;
            double value;
            switch (ope_type)
            {
                case UnaryOpeType.abs:
                    value = Math.Abs(x);
                    break;
                case UnaryOpeType.sqrt:
                    value = Math.Sqrt(x);
                    break;
                case UnaryOpeType.log:
                case UnaryOpeType.log10:
                    value = Math.Log10(x);
                    break;
                case UnaryOpeType.ln:
                    value = Math.Log(x);
                    break;
                case UnaryOpeType.exp:
                    value = Math.Exp(x);
                    break;
                case UnaryOpeType.dB:
                    value = 20.0 * Math.Log10(x);
                    break;
                case UnaryOpeType.sin:
                    value = Math.Sin(x * deg2rad);
                    break;
                case UnaryOpeType.cos:
                    value = Math.Cos(x * deg2rad);
                    break;
                case UnaryOpeType.tan:
                    value = Math.Tan(x * deg2rad);
                    break;
                case UnaryOpeType.sinh:
                    value = Math.Sinh(x);
                    break;
                case UnaryOpeType.cosh:
                    value = Math.Cosh(x);
                    break;
                case UnaryOpeType.tanh:
                    value = Math.Tanh(x);
                    break;
                case UnaryOpeType.asin:
                    value = Math.Asin(x) / deg2rad;
                    break;
                case UnaryOpeType.acos:
                    value = Math.Acos(x) / deg2rad;
                    break;
                case UnaryOpeType.atan:
                    value = Math.Atan(x) / deg2rad;
                    break;
                case UnaryOpeType.square:
                    value = x * x;
                    break;
                case UnaryOpeType.reciprocal:
                    value = 1.0 / x;
                    break;
                default:
                    value = x;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Text naming the operand's item: for a measured item the target's label of it (item,
        /// channel and data type as the values windows show it, for example "P CH1"), for a
        /// result "CAL" and its number, for a constant "CONST"; empty for an item the target
        /// does not have.
        /// </summary>
        /// <param name="is_with_phase_a">passed by the menus; the label is the same either way</param>
        /// <param name="is_with_thd_f">passed by the menus; the label is the same either way</param>
        public string GetDispString(bool is_with_phase_a, bool is_with_thd_f)
        {
            string text = string.Empty;
            if (IsCalcResultFactor)
            {
                text = "CAL" + (m_GrpNo + 1).ToString();
            }
            else if (IsConstFactor)
            {
                text = "CONST";
            }
            else if (IsMeasFactor)
            {
                if (GetMeasItem() != null)
                {
                    CDispSetting.MEAS_ITEM_LIST_ELEMENT element = new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_TargetNo, m_GrpNo, m_ItemNo, m_Ch, m_Type);
                    text = m_CommTarget.GetMeasItemLabel(element, false, " ", true);
                }
            }
            return text;
        }

        /// <summary>
        /// Current value as text; empty while there is none.
        /// </summary>
        public string GetValueStringEng()
        {
            string text = string.Empty;
            if (m_Exp3Value != null)
            {
                text = m_Exp3Value.GetValueStringEng();
            }
            return text;
        }

        /// <summary>
        /// Text of a unary function as shown in front of its argument: "sqrt" gives sqrt(x).
        /// Empty for none.
        /// </summary>
        public static string GetUnaryOpeString(UnaryOpeType ope_type)
        {
            string text;
            switch (ope_type)
            {
                case UnaryOpeType.none:
                    text = string.Empty;
                    break;
                case UnaryOpeType.reciprocal:
                    text = "1/";
                    break;
                default:
                    text = ope_type.ToString();
                    break;
            }
            return text;
        }
    }

    /// <summary>
    /// A value with how it is shown: the SI prefix exponent (m_ExpDisp: -3 m, 0 none, 3 k, 6 M,
    /// 9 G) and the number of decimals (m_Keta, 0 to 5).
    /// </summary>
    [Serializable]
    public class Exp3Value
    {
        /// <summary>
        /// Exponent of the SI prefix the value is shown with
        /// </summary>
        public int m_ExpDisp = 0;

        /// <summary>
        /// Number of decimals shown, 0 to 5
        /// </summary>
        public int m_Keta = 3;

        /// <summary>
        /// The value in its base unit
        /// </summary>
        internal double m_Value = 0.0;

        /// <summary>
        /// A value shown with the SI prefix that puts it between 1 and 1000 (m to G; a smaller
        /// value uses m and a larger G, zero and a value that is not a number no prefix) and
        /// three decimals, as the operands' values are shown.
        /// </summary>
        internal static Exp3Value FromValue(double value)
        {
            Exp3Value exp3_value = new Exp3Value();
            exp3_value.m_Value = value;
            double abs = Math.Abs(value);
            if (abs > 0.0 && !double.IsNaN(abs) && !double.IsInfinity(abs))
            {
                int exp = (int)Math.Floor(Math.Log10(abs) / 3.0) * 3;
                exp3_value.m_ExpDisp = Math.Min(9, Math.Max(-3, exp));
            }
            return exp3_value;
        }

        /// <summary>
        /// Whether the value is a number (not NaN or an infinity).
        /// </summary>
        internal bool IsValid
        {
            get { return !double.IsNaN(m_Value) && !double.IsInfinity(m_Value); }
        }

        /// <summary>
        /// The value divided by 10^m_ExpDisp with m_Keta decimals, in the current culture, for
        /// example 1234.5 with m_ExpDisp 3 and m_Keta 3 gives "1.235"; "-----" for a value that
        /// is not a number.
        /// </summary>
        internal string GetScaledValueString()
        {
            string text = CalcOperationBase.INVALID_VALUE_STRING;
            if (IsValid)
            {
                int keta = Math.Min(5, Math.Max(0, m_Keta));
                double scaled = m_Value / Math.Pow(10.0, m_ExpDisp);
                text = scaled.ToString("F" + keta.ToString(CultureInfo.InvariantCulture), CultureInfo.CurrentCulture);
            }
            return text;
        }

        /// <summary>
        /// Value as text with its prefix: 1234.5 with m_ExpDisp 3 and m_Keta 3 gives "1.235k";
        /// "-----" for a value that is not a number.
        /// </summary>
        public string GetValueStringEng()
        {
            string text = GetScaledValueString();
            if (IsValid)
            {
                text += Exp2SubUnit(m_ExpDisp);
            }
            return text;
        }

        /// <summary>
        /// Copy of this value.
        /// </summary>
        internal Exp3Value Copy()
        {
            return (Exp3Value)MemberwiseClone();
        }

        /// <summary>
        /// SI prefix of an exponent: -3 "m", 0 "", 3 "k", 6 "M", 9 "G"; "" for any other.
        /// </summary>
        public static string Exp2SubUnit(int exp)
        {
            string sub_unit;
            switch (exp)
            {
                case -3:
                    sub_unit = "m";
                    break;
                case 3:
                    sub_unit = "k";
                    break;
                case 6:
                    sub_unit = "M";
                    break;
                case 9:
                    sub_unit = "G";
                    break;
                default:
                    sub_unit = string.Empty;
                    break;
            }
            return sub_unit;
        }

        /// <summary>
        /// Exponent of an SI prefix: "m" -3, "" 0, "k" 3, "M" 6, "G" 9; 0 for any other.
        /// </summary>
        public static int SubUnit2Exp(string sub_unit)
        {
            int exp;
            switch (sub_unit)
            {
                case "m":
                    exp = -3;
                    break;
                case "k":
                    exp = 3;
                    break;
                case "M":
                    exp = 6;
                    break;
                case "G":
                    exp = 9;
                    break;
                default:
                    exp = 0;
                    break;
            }
            return exp;
        }
    }
}
