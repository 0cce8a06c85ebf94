namespace WinSource
{
    public class MessageHelper
    {
        public const int WM_COPYDATA = 0x004A;
    }
}
