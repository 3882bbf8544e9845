// Stand-in for the scanner maker's SDK (morpho.mbop.api) and its device: which fingers an
// acquisition takes. Not the maker's code; see README.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace morpho.mbop.api
{
    public class AcquisitionDescriptor
    {
        /// <summary>
        /// The fingers of the type, in the order of their strips on the platen.
        /// </summary>
        internal BiometricItemType[] m_Fingers;
        private HashSet<BiometricItemType> m_Active = new HashSet<BiometricItemType>();

        public AcquisitionDescriptor()
        {
            m_Fingers = new BiometricItemType[0];
        }
        public AcquisitionDescriptor(AcquisitionType i__Type)
        {
            switch (i__Type)
            {
                case AcquisitionType.SLAP_RIGHT_FOUR:
                    m_Fingers = new[] { BiometricItemType.FINGER_RIGHT_INDEX, BiometricItemType.FINGER_RIGHT_MIDDLE, BiometricItemType.FINGER_RIGHT_RING, BiometricItemType.FINGER_RIGHT_LITTLE };
                    break;
                case AcquisitionType.SLAP_LEFT_FOUR:
                    m_Fingers = new[] { BiometricItemType.FINGER_LEFT_INDEX, BiometricItemType.FINGER_LEFT_MIDDLE, BiometricItemType.FINGER_LEFT_RING, BiometricItemType.FINGER_LEFT_LITTLE };
                    break;
                case AcquisitionType.SLAP_BOTH_THUMBS:
                    m_Fingers = new[] { BiometricItemType.FINGER_RIGHT_THUMB, BiometricItemType.FINGER_LEFT_THUMB };
                    break;
                case AcquisitionType.SLAP_BOTH_FOREFINGERS:
                    m_Fingers = new[] { BiometricItemType.FINGER_RIGHT_INDEX, BiometricItemType.FINGER_LEFT_INDEX };
                    break;
                case AcquisitionType.SLAP_BOTH_NO_THUMBS:
                    m_Fingers = new AcquisitionDescriptor(AcquisitionType.SLAP_RIGHT_FOUR).m_Fingers
                        .Concat(new AcquisitionDescriptor(AcquisitionType.SLAP_LEFT_FOUR).m_Fingers).ToArray();
                    break;
                default:
                    m_Fingers = (BiometricItemType[])Enum.GetValues(typeof(BiometricItemType));
                    break;
            }
            foreach (BiometricItemType item in m_Fingers) m_Active.Add(item);
        }
        public void SetItemActivation(BiometricItemType i__Item, bool i__Activation)
        {
            if (i__Activation) m_Active.Add(i__Item);
            else m_Active.Remove(i__Item);
        }
        internal bool IsActive(BiometricItemType i__Item)
        {
            return m_Active.Contains(i__Item);
        }
    }
}
