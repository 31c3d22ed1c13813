using System;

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
        /// (adding disabled ones or dropping the last ones) and points the measured operands at
        /// the targets in their slots.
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
                AttachTarget(m_Operations[i].m_Factor1);
                AttachTarget(m_Operations[i].m_Factor2);
            }
        }

        /// <summary>
        /// Points a measured operand at the target in its slot.
        /// </summary>
        private void AttachTarget(CalcFactor factor)
        {
            if (factor != null && factor.IsMeasFactor)
            {
                CCommTarget target = null;
                if (m_CommTargets != null && factor.m_TargetNo < m_CommTargets.m_TargetNum)
                {
                    target = m_CommTargets.m_CommTarget[factor.m_TargetNo];
                }
                factor.m_CommTarget = target;
            }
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
        }

        /// <summary>
        /// Sets the label of a row.
        /// </summary>
        public void SetLabelString(int calc_no, string label)
        {
            m_Operations[calc_no].m_InfoString = label;
        }

        /// <summary>
        /// Enables or disables a row.
        /// </summary>
        public void SetCalcEnable(int calc_no, bool enable)
        {
            m_Operations[calc_no].m_ExecEnable = enable;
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
        /// Fetches the current values of the operands of a row. Returns true when the operation can
        /// run.
        /// </summary>
        /// <param name="calc_no">row</param>
        /// <param name="is_default_image">passed by the calculation setting</param>
        public bool StandbyCalculation(int calc_no, bool is_default_image)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fetches the current value of one operand.
        /// </summary>
        /// <param name="factor">operand</param>
        /// <param name="clear">true clears the old value first</param>
        /// <param name="force">true fetches even when the value is current</param>
        public void UpdateCalculationFactor(CalcFactor factor, bool clear, bool force)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Removes from the targets the items the measured operands asked them to send.
        /// </summary>
        public void ClearFactorCommSetting()
        {
            // Registration with the targets is not written yet. Without measured operands there is
            // nothing to remove.
            if (HasMeasFactor())
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Asks the targets to send the items the measured operands of enabled operations need.
        /// </summary>
        public void UpdateFactorCommSetting()
        {
            // Registration with the targets is not written yet. Without measured operands there is
            // nothing to register.
            if (HasMeasFactor())
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Whether an enabled operation has a measured operand.
        /// </summary>
        private bool HasMeasFactor()
        {
            bool found = false;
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
                    if (factor != null && factor.IsMeasFactor)
                    {
                        found = true;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Runs every enabled operation, in row order.
        /// </summary>
        public void ExecAllCalc()
        {
            for (int i = 0; i < m_CalcNum; i++)
            {
                CalcOperationBase operation = m_Operations[i];
                if (operation != null && operation.Enable)
                {
                    operation.ExecOperation();
                }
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
        /// Whether the operation runs: switched on and with a kind of operation.
        /// </summary>
        public bool Enable
        {
            get { return m_ExecEnable && m_OpeType != Calculator.OpeType.INVALID; }
        }

        /// <summary>
        /// Unit shown with the result
        /// </summary>
        public string UnitString
        {
            get { throw new NotImplementedException(); }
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
        /// Runs the operation on the given operands and stores the result.
        /// </summary>
        public bool ExecOperation(CalcFactor factor1, CalcFactor factor2)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs the operation on its own operands and stores the result.
        /// </summary>
        public bool ExecOperation()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Result as text.
        /// </summary>
        /// <param name="with_unit">true appends the unit</param>
        /// <param name="omit">passed by the displays</param>
        public string GetResultValueString(bool with_unit, bool omit)
        {
            throw new NotImplementedException();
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
        /// Unary function applied to the operand
        /// </summary>
        public enum UnaryOpeType
        {
            /// <summary>none</summary>
            none = 0,
            /// <summary>absolute value</summary>
            abs,
            /// <summary>square root</summary>
            sqrt,
            /// <summary>logarithm</summary>
            log,
            /// <summary>common logarithm</summary>
            log10,
            /// <summary>natural logarithm</summary>
            ln,
            /// <summary>exponential function</summary>
            exp,
            /// <summary>decibel</summary>
            dB,
            /// <summary>sine</summary>
            sin,
            /// <summary>cosine</summary>
            cos,
            /// <summary>tangent</summary>
            tan,
            /// <summary>hyperbolic sine</summary>
            sinh,
            /// <summary>hyperbolic cosine</summary>
            cosh,
            /// <summary>hyperbolic tangent</summary>
            tanh,
            /// <summary>arcsine</summary>
            asin,
            /// <summary>arccosine</summary>
            acos,
            /// <summary>arctangent</summary>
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
        /// Text naming the operand's item.
        /// </summary>
        public string GetDispString(bool is_with_phase_a, bool is_with_thd_f)
        {
            throw new NotImplementedException();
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
        /// Value as text with its prefix.
        /// </summary>
        public string GetValueStringEng()
        {
            throw new NotImplementedException();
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
