using System;

namespace EVVEREL.LogicSentenceControl.Common
{
    /// <summary>
    /// Tells whether something was modified; OnValueChanged gets the new state on each change.
    /// </summary>
    public class CDirtyIndicator
    {
        public event Action<bool> OnValueChanged;

        public bool IsDirty
        {
            get { return m_bIsDirty; }
            set
            {
                if (m_bIsDirty == value)
                {
                    return;
                }

                m_bIsDirty = value;
                OnValueChanged?.Invoke(value);
            }
        }
        private bool m_bIsDirty;
    }
}
