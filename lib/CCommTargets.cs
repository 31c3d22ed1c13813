using System;

namespace HIOKI_PWlink
{
    /// <summary>
    /// The fixed table of target slots. It is stored with the user settings. Every slot holds a
    /// target: a slot with nothing registered holds an empty CCommTarget whose IsAliveTarget()
    /// is false.
    /// </summary>
    [Serializable]
    public class CCommTargets
    {
        /// <summary>
        /// The targets, one per slot.
        /// </summary>
        public CCommTarget[] m_CommTarget;

        /// <summary>
        /// Number of slots.
        /// </summary>
        public int m_TargetNum;

        /// <summary>
        /// Creates a table of target_num slots, each holding an empty target.
        /// </summary>
        /// <param name="target_num">Number of slots.</param>
        public CCommTargets(int target_num)
        {
            m_TargetNum = target_num;
            m_CommTarget = new CCommTarget[target_num];
            for (int i = 0; i < target_num; i++)
            {
                m_CommTarget[i] = new CCommTarget();
            }
        }

        /// <summary>
        /// Number of slots that hold a registered, alive target.
        /// </summary>
        public int RegistedTargetNum
        {
            get
            {
                int count = 0;
                for (int i = 0; i < m_TargetNum; i++)
                {
                    if ((m_CommTarget[i] != null) && m_CommTarget[i].IsAliveTarget())
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// The target in a slot, or null for a slot number outside the table.
        /// </summary>
        /// <param name="target_no">Slot number from 0.</param>
        public CCommTarget GetTarget(int target_no)
        {
            CCommTarget target = null;
            if ((0 <= target_no) && (target_no < m_TargetNum))
            {
                target = m_CommTarget[target_no];
            }
            return target;
        }

        /// <summary>
        /// Puts a target into a slot, replacing the one there.
        /// </summary>
        /// <param name="target_no">Slot number from 0.</param>
        /// <param name="target">The new target.</param>
        public void SetTarget(int target_no, CCommTarget target)
        {
            m_CommTarget[target_no] = target;
        }
    }
}
