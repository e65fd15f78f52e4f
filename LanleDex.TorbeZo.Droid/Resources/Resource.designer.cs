// Resource ids of the layouts and views under Resources/, numbered as aapt numbers them.
namespace LanleDex.TorbeZo.Droid
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int backButton = 0x7f080000;
            public const int btn_dismiss = 0x7f080001;
            public const int checkbox_button = 0x7f080002;
            public const int extraButton = 0x7f080003;
            public const int label = 0x7f080004;
            public const int listview = 0x7f080005;
            public const int progressBar = 0x7f080006;
            public const int refreshButton = 0x7f080007;
            public const int shareButton = 0x7f080008;
            public const int switchGlobalNotification = 0x7f080009;
            public const int switchTopicsNotification = 0x7f08000a;
            public const int webView = 0x7f08000b;
        }

        public partial class Layout
        {
            public const int activity_main = 0x7f0b0000;
            public const int activity_splash = 0x7f0b0001;
            public const int fragment_settings = 0x7f0b0002;
            public const int fragment_settingssmaller = 0x7f0b0003;
            public const int notification_cell = 0x7f0b0004;
        }
    }
}
