/*
 * Integer result codes grouped by high nibble. 0x0_ are setup failures, 0x1_ bootloader block
 * results, and 0x2_ application block results. 0xE_ and 0xF0/0xF1 are command errors for those
 * blocks, and 0xFB to 0xFE are UI outcomes.
 */
namespace LiveUpdateUI
{
    public class ReturnCodes
    {
        public const int ENABLE_BOOTLOADER_MODE_FAILED = 0x01;
        public const int CAN_NOT_GET_HANDLE = 0x02;

        public const int BOOTLOADER_BLOCK_ERASE_FAILED = 0x10;
        public const int BOOTLOADER_BLOCK_WRITE_TO_FLASH_FAILED = 0x11;
        public const int BOOTLOADER_BLOCK_TIME_OUT = 0x12;
        public const int BOOTLOADER_BLOCK_OK = 0x13;

        public const int APP_BLOCK_ERASE_FAILED = 0x20;
        public const int APP_BLOCK_WRITE_TO_FLASH_FAILED = 0x21;
        public const int APP_BLOCK_TIME_OUT = 0x22;
        public const int APP_BLOCK_OK = 0x23;

        public const int BOOTLOADER_BLOCK_ERASE_CMD_ERROR = 0xE0;
        public const int BOOTLOADER_BLOCK_WRITE_TO_FLASH_CMD_ERROR = 0xE1;

        public const int APP_BLOCK_ERASE_CMD_ERROR = 0xF0;
        public const int APP_BLOCK_WRITE_TO_FLASH_CMD_ERROR = 0xF1;

        /// <summary>
        /// Zero is the normal process exit value.
        /// </summary>
        public const int EXIT = 0x00;

        /// <summary>
        /// UI outcome codes count down from 0xFE; TryAgainWindow passes APP_TRY_AGAIN (0xFB) to
        /// Environment.Exit.
        /// </summary>
        public const int APP_MB_OK = 0xFE;
        public const int APP_MB_NO = 0xFD;
        public const int APP_PROGRESS_FINISH = 0xFC;
        public const int APP_TRY_AGAIN = 0xFB;
    }
}
