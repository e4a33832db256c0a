/*
 * Resource paths for the camera screen's flash icon in its enabled and disabled states.
 */
namespace BraviNor.UI.Core.Constants
{
    public static class ImagePath
    {
        public const string CameraPage_FlashEnabledIcon = "Images/enabledFlashIcon";
        public const string CameraPage_FlashDisabledIcon = "Images/disabledFlashIcon";
    }
}
