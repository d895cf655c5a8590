#pragma warning disable 1591

namespace TalreRen.Forms.Droid
{
	
	
	/// <summary>Helper class that wraps Android resource indices.</summary>
	public partial class Resource
	{
		
		public Resource()
		{
		}
		
		public class Animation
		{
			
			// aapt resource value: 0x7f010000
			public const int abc_fade_in = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int abc_fade_out = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int abc_grow_fade_in_from_bottom = 2130771970;
			
			// aapt resource value: 0x7f010003
			public const int abc_popup_enter = 2130771971;
			
			// aapt resource value: 0x7f010004
			public const int abc_popup_exit = 2130771972;
			
			// aapt resource value: 0x7f010005
			public const int abc_shrink_fade_out_from_bottom = 2130771973;
			
			// aapt resource value: 0x7f010006
			public const int abc_slide_in_bottom = 2130771974;
			
			// aapt resource value: 0x7f010007
			public const int abc_slide_in_top = 2130771975;
			
			// aapt resource value: 0x7f010008
			public const int abc_slide_out_bottom = 2130771976;
			
			// aapt resource value: 0x7f010009
			public const int abc_slide_out_top = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public const int abc_tooltip_enter = 2130771978;
			
			// aapt resource value: 0x7f01000b
			public const int abc_tooltip_exit = 2130771979;
			
			// aapt resource value: 0x7f01000c
			public const int balloon_dispose_center = 2130771980;
			
			// aapt resource value: 0x7f01000d
			public const int balloon_elastic_center = 2130771981;
			
			// aapt resource value: 0x7f01000e
			public const int balloon_fade = 2130771982;
			
			// aapt resource value: 0x7f01000f
			public const int balloon_fade_in = 2130771983;
			
			// aapt resource value: 0x7f010010
			public const int balloon_fade_out = 2130771984;
			
			// aapt resource value: 0x7f010011
			public const int balloon_heartbeat_bottom = 2130771985;
			
			// aapt resource value: 0x7f010012
			public const int balloon_heartbeat_center = 2130771986;
			
			// aapt resource value: 0x7f010013
			public const int balloon_heartbeat_left = 2130771987;
			
			// aapt resource value: 0x7f010014
			public const int balloon_heartbeat_right = 2130771988;
			
			// aapt resource value: 0x7f010015
			public const int balloon_heartbeat_top = 2130771989;
			
			// aapt resource value: 0x7f010016
			public const int balloon_none_in = 2130771990;
			
			// aapt resource value: 0x7f010017
			public const int balloon_none_out = 2130771991;
			
			// aapt resource value: 0x7f010018
			public const int balloon_overshoot_center = 2130771992;
			
			// aapt resource value: 0x7f010019
			public const int balloon_shake_bottom = 2130771993;
			
			// aapt resource value: 0x7f01001a
			public const int balloon_shake_left = 2130771994;
			
			// aapt resource value: 0x7f01001b
			public const int balloon_shake_right = 2130771995;
			
			// aapt resource value: 0x7f01001c
			public const int balloon_shake_top = 2130771996;
			
			// aapt resource value: 0x7f01001d
			public const int balloon_show_down_center = 2130771997;
			
			// aapt resource value: 0x7f01001e
			public const int balloon_show_up_center = 2130771998;
			
			// aapt resource value: 0x7f01001f
			public const int btn_checkbox_to_checked_box_inner_merged_animation = 2130771999;
			
			// aapt resource value: 0x7f010020
			public const int btn_checkbox_to_checked_box_outer_merged_animation = 2130772000;
			
			// aapt resource value: 0x7f010021
			public const int btn_checkbox_to_checked_icon_null_animation = 2130772001;
			
			// aapt resource value: 0x7f010022
			public const int btn_checkbox_to_unchecked_box_inner_merged_animation = 2130772002;
			
			// aapt resource value: 0x7f010023
			public const int btn_checkbox_to_unchecked_check_path_merged_animation = 2130772003;
			
			// aapt resource value: 0x7f010024
			public const int btn_checkbox_to_unchecked_icon_null_animation = 2130772004;
			
			// aapt resource value: 0x7f010025
			public const int btn_radio_to_off_mtrl_dot_group_animation = 2130772005;
			
			// aapt resource value: 0x7f010026
			public const int btn_radio_to_off_mtrl_ring_outer_animation = 2130772006;
			
			// aapt resource value: 0x7f010027
			public const int btn_radio_to_off_mtrl_ring_outer_path_animation = 2130772007;
			
			// aapt resource value: 0x7f010028
			public const int btn_radio_to_on_mtrl_dot_group_animation = 2130772008;
			
			// aapt resource value: 0x7f010029
			public const int btn_radio_to_on_mtrl_ring_outer_animation = 2130772009;
			
			// aapt resource value: 0x7f01002a
			public const int btn_radio_to_on_mtrl_ring_outer_path_animation = 2130772010;
			
			// aapt resource value: 0x7f01002b
			public const int design_bottom_sheet_slide_in = 2130772011;
			
			// aapt resource value: 0x7f01002c
			public const int design_bottom_sheet_slide_out = 2130772012;
			
			// aapt resource value: 0x7f01002d
			public const int design_snackbar_in = 2130772013;
			
			// aapt resource value: 0x7f01002e
			public const int design_snackbar_out = 2130772014;
			
			// aapt resource value: 0x7f01002f
			public const int EnterFromLeft = 2130772015;
			
			// aapt resource value: 0x7f010030
			public const int EnterFromRight = 2130772016;
			
			// aapt resource value: 0x7f010031
			public const int ExitToLeft = 2130772017;
			
			// aapt resource value: 0x7f010032
			public const int ExitToRight = 2130772018;
			
			// aapt resource value: 0x7f010033
			public const int fragment_fast_out_extra_slow_in = 2130772019;
			
			// aapt resource value: 0x7f010034
			public const int freshchat_slide_down = 2130772020;
			
			// aapt resource value: 0x7f010035
			public const int freshchat_slide_in_right = 2130772021;
			
			// aapt resource value: 0x7f010036
			public const int freshchat_slide_out_left = 2130772022;
			
			// aapt resource value: 0x7f010037
			public const int freshchat_slide_up = 2130772023;
			
			// aapt resource value: 0x7f010038
			public const int linear_indeterminate_line1_head_interpolator = 2130772024;
			
			// aapt resource value: 0x7f010039
			public const int linear_indeterminate_line1_tail_interpolator = 2130772025;
			
			// aapt resource value: 0x7f01003a
			public const int linear_indeterminate_line2_head_interpolator = 2130772026;
			
			// aapt resource value: 0x7f01003b
			public const int linear_indeterminate_line2_tail_interpolator = 2130772027;
			
			// aapt resource value: 0x7f01003c
			public const int m3_bottom_sheet_slide_in = 2130772028;
			
			// aapt resource value: 0x7f01003d
			public const int m3_bottom_sheet_slide_out = 2130772029;
			
			// aapt resource value: 0x7f01003e
			public const int m3_motion_fade_enter = 2130772030;
			
			// aapt resource value: 0x7f01003f
			public const int m3_motion_fade_exit = 2130772031;
			
			// aapt resource value: 0x7f010040
			public const int m3_side_sheet_enter_from_left = 2130772032;
			
			// aapt resource value: 0x7f010041
			public const int m3_side_sheet_enter_from_right = 2130772033;
			
			// aapt resource value: 0x7f010042
			public const int m3_side_sheet_exit_to_left = 2130772034;
			
			// aapt resource value: 0x7f010043
			public const int m3_side_sheet_exit_to_right = 2130772035;
			
			// aapt resource value: 0x7f010044
			public const int mtrl_bottom_sheet_slide_in = 2130772036;
			
			// aapt resource value: 0x7f010045
			public const int mtrl_bottom_sheet_slide_out = 2130772037;
			
			// aapt resource value: 0x7f010046
			public const int mtrl_card_lowers_interpolator = 2130772038;
			
			// aapt resource value: 0x7f010047
			public const int nav_default_enter_anim = 2130772039;
			
			// aapt resource value: 0x7f010048
			public const int nav_default_exit_anim = 2130772040;
			
			// aapt resource value: 0x7f010049
			public const int nav_default_pop_enter_anim = 2130772041;
			
			// aapt resource value: 0x7f01004a
			public const int nav_default_pop_exit_anim = 2130772042;
			
			static Animation()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation()
			{
			}
		}
		
		public class Animator
		{
			
			// aapt resource value: 0x7f020000
			public const int design_appbar_state_list_animator = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int design_fab_hide_motion_spec = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int design_fab_show_motion_spec = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int fragment_close_enter = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int fragment_close_exit = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int fragment_fade_enter = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int fragment_fade_exit = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int fragment_open_enter = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int fragment_open_exit = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int m3_appbar_state_list_animator = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int m3_btn_elevated_btn_state_list_anim = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int m3_btn_state_list_anim = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int m3_card_elevated_state_list_anim = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int m3_card_state_list_anim = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int m3_chip_state_list_anim = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int m3_elevated_chip_state_list_anim = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int m3_extended_fab_change_size_collapse_motion_spec = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int m3_extended_fab_change_size_expand_motion_spec = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int m3_extended_fab_hide_motion_spec = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int m3_extended_fab_show_motion_spec = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int m3_extended_fab_state_list_animator = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int mtrl_btn_state_list_anim = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int mtrl_btn_unelevated_state_list_anim = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int mtrl_card_state_list_anim = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int mtrl_chip_state_list_anim = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int mtrl_extended_fab_change_size_collapse_motion_spec = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int mtrl_extended_fab_change_size_expand_motion_spec = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int mtrl_extended_fab_hide_motion_spec = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int mtrl_extended_fab_show_motion_spec = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int mtrl_extended_fab_state_list_animator = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int mtrl_fab_hide_motion_spec = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int mtrl_fab_show_motion_spec = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int mtrl_fab_transformation_sheet_collapse_spec = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int mtrl_fab_transformation_sheet_expand_spec = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int nav_default_enter_anim = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int nav_default_exit_anim = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int nav_default_pop_enter_anim = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int nav_default_pop_exit_anim = 2130837541;
			
			static Animator()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animator()
			{
			}
		}
		
		public class Array
		{
			
			// aapt resource value: 0x7f030000
			public const int assume_strong_biometrics_models = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int crypto_fingerprint_fallback_prefixes = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int crypto_fingerprint_fallback_vendors = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int delay_showing_prompt_models = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int hide_fingerprint_instantly_prefixes = 2130903044;
			
			static Array()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array()
			{
			}
		}
	}
}
#pragma warning restore 1591
