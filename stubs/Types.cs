// Stand-in for the scanner maker's SDK (morpho.mbop.api) and its device: the enums, listener
// interfaces and data holders that MorphoFPLib uses. Not the maker's code; see README.md.
using System.Collections.Generic;

namespace morpho.mbop.api
{
    public enum LogLevel { DEBUG, INFO, WARNING, ERROR }

    public enum DeviceState { READY, BUSY, CLOSED }

    public enum AcquisitionState { INVALID, WAITING, BUSY, FINISHED, ABORTED }

    /// <summary>
    /// The codes that GetAcquisitionInformation gives; FPMorpho.validMessages turns each into a prompt.
    /// </summary>
    public enum AcquisitionInformation
    {
        WAITING_ACQUISITION, ACQUISITION_PROCESSING, ACQUISITION_COMPLETED, ACQUISITION_ABORTED,
        CONTROL_INVALID_NUMBER_OF_FINGERS
    }

    public enum AcquisitionType
    {
        SLAP_RIGHT_FOUR, SLAP_LEFT_FOUR, SLAP_BOTH_THUMBS, SLAP_BOTH_FOREFINGERS, SLAP_BOTH_NO_THUMBS,
        SLAP_ALL, ROLLED_ALL, SLAP_ROLLED_ALL, SLAP_ROLLED_PALM_ALL, SLAP_ROLLED_PALM_STANDARD, HAND
    }

    /// <summary>
    /// The ten fingers, right thumb to little and then left thumb to little.
    /// </summary>
    public enum BiometricItemType
    {
        FINGER_RIGHT_THUMB, FINGER_RIGHT_INDEX, FINGER_RIGHT_MIDDLE, FINGER_RIGHT_RING, FINGER_RIGHT_LITTLE,
        FINGER_LEFT_THUMB, FINGER_LEFT_INDEX, FINGER_LEFT_MIDDLE, FINGER_LEFT_RING, FINGER_LEFT_LITTLE
    }

    public interface LogListener
    {
        void ShowMessage(LogLevel i__MessageLevel, string i__Message);
    }

    public interface DeviceStateListener
    {
        void StateChanged(string i__DeviceID, DeviceState i__DeviceState);
        void Closing();
    }

    public interface AcquisitionStateListener
    {
        void StateChanged(AcquisitionState i__State);
        void Closing();
    }

    public interface LiveListener
    {
        void Live(AcquisitionDescriptor i__CorrespondingItem, Image i__Image, LiveData i__LiveData);
        void Closing();
    }

    public interface ItemStateListener
    {
        void StateChanged(List<ItemStateData> items);
        void Closing();
    }

    public class LiveData
    {
    }

    public class ItemStateData
    {
    }

    /// <summary>
    /// One captured finger.
    /// </summary>
    public class BiometricData
    {
        internal BiometricItemType m_Item;
        private Image m_Image;

        internal BiometricData(BiometricItemType i__Item, Image i__Image)
        {
            m_Item = i__Item;
            m_Image = i__Image;
        }
        public bool HasImage()
        {
            return m_Image != null;
        }
        public Image GetImage()
        {
            return m_Image;
        }
    }
}
