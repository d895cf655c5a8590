#pragma warning disable 1591

namespace ApplicationService.Support.Freshchat
{
    public partial class Resource
    {
        public partial class Attribute
        {

            private Attribute()
            {
            }
        }

        public partial class Boolean
        {
            
            // aapt resource value: 0x7f040000
            public static int abc_action_bar_embed_tabs = 2131034112;
            
            // aapt resource value: 0x7f040001
            public static int abc_config_actionMenuItemAllCaps = 2131034113;
            
            // aapt resource value: 0x7f040002
            public static int config_materialPreferenceIconSpaceReserved = 2131034114;
            
            // aapt resource value: 0x7f040003
            public static int enable_system_alarm_service_default = 2131034115;
            
            // aapt resource value: 0x7f040004
            public static int enable_system_foreground_service_default = 2131034116;
            
            // aapt resource value: 0x7f040005
            public static int enable_system_job_service_default = 2131034117;
            
            // aapt resource value: 0x7f040006
            public static int freshchat_document_provider_enabled = 2131034118;
            
            // aapt resource value: 0x7f040007
            public static int freshchat_xiaomi_autostart_prompt_enabled = 2131034119;
            
            // aapt resource value: 0x7f040008
            public static int mtrl_btn_textappearance_all_caps = 2131034120;
            
            // aapt resource value: 0x7f040009
            public static int workmanager_test_configuration = 2131034121;
            static Boolean()
            {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Boolean()
            {
            }
        }
    }
}
#pragma warning restore 1591
