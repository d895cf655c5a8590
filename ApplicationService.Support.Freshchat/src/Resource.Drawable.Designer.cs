#pragma warning disable 1591

namespace ApplicationService.Support.Freshchat {
	
	
	public partial class Resource {
		
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f080028
			public static int abc_ab_share_pack_mtrl_alpha = 2131230760;
			
			// aapt resource value: 0x7f080029
			public static int abc_action_bar_item_background_material = 2131230761;
			
			// aapt resource value: 0x7f08002a
			public static int abc_btn_borderless_material = 2131230762;
			
			// aapt resource value: 0x7f08002b
			public static int abc_btn_check_material = 2131230763;
			
			// aapt resource value: 0x7f08002c
			public static int abc_btn_check_material_anim = 2131230764;
			
			// aapt resource value: 0x7f08002d
			public static int abc_btn_check_to_on_mtrl_000 = 2131230765;
			
			// aapt resource value: 0x7f08002e
			public static int abc_btn_check_to_on_mtrl_015 = 2131230766;
			
			// aapt resource value: 0x7f08002f
			public static int abc_btn_colored_material = 2131230767;
			
			// aapt resource value: 0x7f080030
			public static int abc_btn_default_mtrl_shape = 2131230768;
			
			// aapt resource value: 0x7f080031
			public static int abc_btn_radio_material = 2131230769;
			
			// aapt resource value: 0x7f080032
			public static int abc_btn_radio_material_anim = 2131230770;
			
			// aapt resource value: 0x7f080033
			public static int abc_btn_radio_to_on_mtrl_000 = 2131230771;
			
			// aapt resource value: 0x7f080034
			public static int abc_btn_radio_to_on_mtrl_015 = 2131230772;
			
			// aapt resource value: 0x7f080035
			public static int abc_btn_switch_to_on_mtrl_00001 = 2131230773;
			
			// aapt resource value: 0x7f080036
			public static int abc_btn_switch_to_on_mtrl_00012 = 2131230774;
			
			// aapt resource value: 0x7f080037
			public static int abc_cab_background_internal_bg = 2131230775;
			
			// aapt resource value: 0x7f080038
			public static int abc_cab_background_top_material = 2131230776;
			
			// aapt resource value: 0x7f080039
			public static int abc_cab_background_top_mtrl_alpha = 2131230777;
			
			// aapt resource value: 0x7f08003a
			public static int abc_control_background_material = 2131230778;
			
			// aapt resource value: 0x7f08003b
			public static int abc_dialog_material_background = 2131230779;
			
			// aapt resource value: 0x7f08003c
			public static int abc_edit_text_material = 2131230780;
			
			// aapt resource value: 0x7f08003d
			public static int abc_ic_ab_back_material = 2131230781;
			
			// aapt resource value: 0x7f08003e
			public static int abc_ic_arrow_drop_right_black_24dp = 2131230782;
			
			// aapt resource value: 0x7f08003f
			public static int abc_ic_clear_material = 2131230783;
			
			// aapt resource value: 0x7f080040
			public static int abc_ic_commit_search_api_mtrl_alpha = 2131230784;
			
			// aapt resource value: 0x7f080041
			public static int abc_ic_go_search_api_material = 2131230785;
			
			// aapt resource value: 0x7f080042
			public static int abc_ic_menu_copy_mtrl_am_alpha = 2131230786;
			
			// aapt resource value: 0x7f080043
			public static int abc_ic_menu_cut_mtrl_alpha = 2131230787;
			
			// aapt resource value: 0x7f080044
			public static int abc_ic_menu_overflow_material = 2131230788;
			
			// aapt resource value: 0x7f080045
			public static int abc_ic_menu_paste_mtrl_am_alpha = 2131230789;
			
			// aapt resource value: 0x7f080046
			public static int abc_ic_menu_selectall_mtrl_alpha = 2131230790;
			
			// aapt resource value: 0x7f080047
			public static int abc_ic_menu_share_mtrl_alpha = 2131230791;
			
			// aapt resource value: 0x7f080048
			public static int abc_ic_search_api_material = 2131230792;
			
			// aapt resource value: 0x7f080049
			public static int abc_ic_voice_search_api_material = 2131230793;
			
			// aapt resource value: 0x7f08004a
			public static int abc_item_background_holo_dark = 2131230794;
			
			// aapt resource value: 0x7f08004b
			public static int abc_item_background_holo_light = 2131230795;
			
			// aapt resource value: 0x7f08004c
			public static int abc_list_divider_material = 2131230796;
			
			// aapt resource value: 0x7f08004d
			public static int abc_list_divider_mtrl_alpha = 2131230797;
			
			// aapt resource value: 0x7f08004e
			public static int abc_list_focused_holo = 2131230798;
			
			// aapt resource value: 0x7f08004f
			public static int abc_list_longpressed_holo = 2131230799;
			
			// aapt resource value: 0x7f080050
			public static int abc_list_pressed_holo_dark = 2131230800;
			
			// aapt resource value: 0x7f080051
			public static int abc_list_pressed_holo_light = 2131230801;
			
			// aapt resource value: 0x7f080052
			public static int abc_list_selector_background_transition_holo_dark = 2131230802;
			
			// aapt resource value: 0x7f080053
			public static int abc_list_selector_background_transition_holo_light = 2131230803;
			
			// aapt resource value: 0x7f080054
			public static int abc_list_selector_disabled_holo_dark = 2131230804;
			
			// aapt resource value: 0x7f080055
			public static int abc_list_selector_disabled_holo_light = 2131230805;
			
			// aapt resource value: 0x7f080056
			public static int abc_list_selector_holo_dark = 2131230806;
			
			// aapt resource value: 0x7f080057
			public static int abc_list_selector_holo_light = 2131230807;
			
			// aapt resource value: 0x7f080058
			public static int abc_menu_hardkey_panel_mtrl_mult = 2131230808;
			
			// aapt resource value: 0x7f080059
			public static int abc_popup_background_mtrl_mult = 2131230809;
			
			// aapt resource value: 0x7f08005a
			public static int abc_ratingbar_indicator_material = 2131230810;
			
			// aapt resource value: 0x7f08005b
			public static int abc_ratingbar_material = 2131230811;
			
			// aapt resource value: 0x7f08005c
			public static int abc_ratingbar_small_material = 2131230812;
			
			// aapt resource value: 0x7f08005d
			public static int abc_scrubber_control_off_mtrl_alpha = 2131230813;
			
			// aapt resource value: 0x7f08005e
			public static int abc_scrubber_control_to_pressed_mtrl_000 = 2131230814;
			
			// aapt resource value: 0x7f08005f
			public static int abc_scrubber_control_to_pressed_mtrl_005 = 2131230815;
			
			// aapt resource value: 0x7f080060
			public static int abc_scrubber_primary_mtrl_alpha = 2131230816;
			
			// aapt resource value: 0x7f080061
			public static int abc_scrubber_track_mtrl_alpha = 2131230817;
			
			// aapt resource value: 0x7f080062
			public static int abc_seekbar_thumb_material = 2131230818;
			
			// aapt resource value: 0x7f080063
			public static int abc_seekbar_tick_mark_material = 2131230819;
			
			// aapt resource value: 0x7f080064
			public static int abc_seekbar_track_material = 2131230820;
			
			// aapt resource value: 0x7f080065
			public static int abc_spinner_mtrl_am_alpha = 2131230821;
			
			// aapt resource value: 0x7f080066
			public static int abc_spinner_textfield_background_material = 2131230822;
			
			// aapt resource value: 0x7f080067
			public static int abc_star_black_48dp = 2131230823;
			
			// aapt resource value: 0x7f080068
			public static int abc_star_half_black_48dp = 2131230824;
			
			// aapt resource value: 0x7f080069
			public static int abc_switch_thumb_material = 2131230825;
			
			// aapt resource value: 0x7f08006a
			public static int abc_switch_track_mtrl_alpha = 2131230826;
			
			// aapt resource value: 0x7f08006b
			public static int abc_tab_indicator_material = 2131230827;
			
			// aapt resource value: 0x7f08006c
			public static int abc_tab_indicator_mtrl_alpha = 2131230828;
			
			// aapt resource value: 0x7f080071
			public static int abc_textfield_activated_mtrl_alpha = 2131230833;
			
			// aapt resource value: 0x7f080072
			public static int abc_textfield_default_mtrl_alpha = 2131230834;
			
			// aapt resource value: 0x7f080073
			public static int abc_textfield_search_activated_mtrl_alpha = 2131230835;
			
			// aapt resource value: 0x7f080074
			public static int abc_textfield_search_default_mtrl_alpha = 2131230836;
			
			// aapt resource value: 0x7f080075
			public static int abc_textfield_search_material = 2131230837;
			
			// aapt resource value: 0x7f08006d
			public static int abc_text_cursor_material = 2131230829;
			
			// aapt resource value: 0x7f08006e
			public static int abc_text_select_handle_left_mtrl = 2131230830;
			
			// aapt resource value: 0x7f08006f
			public static int abc_text_select_handle_middle_mtrl = 2131230831;
			
			// aapt resource value: 0x7f080070
			public static int abc_text_select_handle_right_mtrl = 2131230832;
			
			// aapt resource value: 0x7f080076
			public static int abc_vector_test = 2131230838;
			
			// aapt resource value: 0x7f080077
			public static int ad = 2131230839;
			
			// aapt resource value: 0x7f080078
			public static int ae = 2131230840;
			
			// aapt resource value: 0x7f080079
			public static int af = 2131230841;
			
			// aapt resource value: 0x7f08007a
			public static int ag = 2131230842;
			
			// aapt resource value: 0x7f08007b
			public static int ai = 2131230843;
			
			// aapt resource value: 0x7f08007c
			public static int al = 2131230844;
			
			// aapt resource value: 0x7f08007d
			public static int am = 2131230845;
			
			// aapt resource value: 0x7f08007e
			public static int ao = 2131230846;
			
			// aapt resource value: 0x7f08007f
			public static int aq = 2131230847;
			
			// aapt resource value: 0x7f080080
			public static int ar = 2131230848;
			
			// aapt resource value: 0x7f080081
			public static int @as = 2131230849;
			
			// aapt resource value: 0x7f080082
			public static int at = 2131230850;
			
			// aapt resource value: 0x7f080083
			public static int au = 2131230851;
			
			// aapt resource value: 0x7f080084
			public static int avd_hide_password = 2131230852;
			
			// aapt resource value: 0x7f080085
			public static int avd_show_password = 2131230853;
			
			// aapt resource value: 0x7f080086
			public static int aw = 2131230854;
			
			// aapt resource value: 0x7f080087
			public static int ax = 2131230855;
			
			// aapt resource value: 0x7f080088
			public static int az = 2131230856;
			
			// aapt resource value: 0x7f080089
			public static int ba = 2131230857;
			
			// aapt resource value: 0x7f08008a
			public static int bb = 2131230858;
			
			// aapt resource value: 0x7f08008b
			public static int bd = 2131230859;
			
			// aapt resource value: 0x7f08008c
			public static int be = 2131230860;
			
			// aapt resource value: 0x7f08008d
			public static int bf = 2131230861;
			
			// aapt resource value: 0x7f08008e
			public static int bg = 2131230862;
			
			// aapt resource value: 0x7f08008f
			public static int bh = 2131230863;
			
			// aapt resource value: 0x7f080090
			public static int bi = 2131230864;
			
			// aapt resource value: 0x7f080091
			public static int bj = 2131230865;
			
			// aapt resource value: 0x7f080092
			public static int bl = 2131230866;
			
			// aapt resource value: 0x7f080093
			public static int bm = 2131230867;
			
			// aapt resource value: 0x7f080094
			public static int bn = 2131230868;
			
			// aapt resource value: 0x7f080095
			public static int bo = 2131230869;
			
			// aapt resource value: 0x7f080096
			public static int bq = 2131230870;
			
			// aapt resource value: 0x7f080097
			public static int br = 2131230871;
			
			// aapt resource value: 0x7f080098
			public static int bs = 2131230872;
			
			// aapt resource value: 0x7f080099
			public static int bt = 2131230873;
			
			// aapt resource value: 0x7f08009a
			public static int btn_checkbox_checked_mtrl = 2131230874;
			
			// aapt resource value: 0x7f08009b
			public static int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131230875;
			
			// aapt resource value: 0x7f08009c
			public static int btn_checkbox_unchecked_mtrl = 2131230876;
			
			// aapt resource value: 0x7f08009d
			public static int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131230877;
			
			// aapt resource value: 0x7f08009e
			public static int btn_radio_off_mtrl = 2131230878;
			
			// aapt resource value: 0x7f08009f
			public static int btn_radio_off_to_on_mtrl_animation = 2131230879;
			
			// aapt resource value: 0x7f0800a0
			public static int btn_radio_on_mtrl = 2131230880;
			
			// aapt resource value: 0x7f0800a1
			public static int btn_radio_on_to_off_mtrl_animation = 2131230881;
			
			// aapt resource value: 0x7f0800a2
			public static int bv = 2131230882;
			
			// aapt resource value: 0x7f0800a3
			public static int bw = 2131230883;
			
			// aapt resource value: 0x7f0800a4
			public static int by = 2131230884;
			
			// aapt resource value: 0x7f0800a5
			public static int bz = 2131230885;
			
			// aapt resource value: 0x7f0800a6
			public static int ca = 2131230886;
			
			// aapt resource value: 0x7f0800a7
			public static int cc = 2131230887;
			
			// aapt resource value: 0x7f0800a8
			public static int cd = 2131230888;
			
			// aapt resource value: 0x7f0800a9
			public static int cf = 2131230889;
			
			// aapt resource value: 0x7f0800aa
			public static int cg = 2131230890;
			
			// aapt resource value: 0x7f0800ab
			public static int ch = 2131230891;
			
			// aapt resource value: 0x7f0800ac
			public static int ci = 2131230892;
			
			// aapt resource value: 0x7f0800ad
			public static int ck = 2131230893;
			
			// aapt resource value: 0x7f0800ae
			public static int cl = 2131230894;
			
			// aapt resource value: 0x7f0800af
			public static int cm = 2131230895;
			
			// aapt resource value: 0x7f0800b0
			public static int cn = 2131230896;
			
			// aapt resource value: 0x7f0800b1
			public static int co = 2131230897;
			
			// aapt resource value: 0x7f0800b2
			public static int cr = 2131230898;
			
			// aapt resource value: 0x7f0800b3
			public static int cu = 2131230899;
			
			// aapt resource value: 0x7f0800b4
			public static int cv = 2131230900;
			
			// aapt resource value: 0x7f0800b5
			public static int cw = 2131230901;
			
			// aapt resource value: 0x7f0800b6
			public static int cx = 2131230902;
			
			// aapt resource value: 0x7f0800b7
			public static int cy = 2131230903;
			
			// aapt resource value: 0x7f0800b8
			public static int cz = 2131230904;
			
			// aapt resource value: 0x7f0800b9
			public static int de = 2131230905;
			
			// aapt resource value: 0x7f0800ba
			public static int design_fab_background = 2131230906;
			
			// aapt resource value: 0x7f0800bb
			public static int design_ic_visibility = 2131230907;
			
			// aapt resource value: 0x7f0800bc
			public static int design_ic_visibility_off = 2131230908;
			
			// aapt resource value: 0x7f0800bd
			public static int design_password_eye = 2131230909;
			
			// aapt resource value: 0x7f0800be
			public static int design_snackbar_background = 2131230910;
			
			// aapt resource value: 0x7f0800bf
			public static int dj = 2131230911;
			
			// aapt resource value: 0x7f0800c0
			public static int dk = 2131230912;
			
			// aapt resource value: 0x7f0800c1
			public static int dm = 2131230913;
			
			// aapt resource value: 0x7f0800c2
			public static int dom = 2131230914;
			
			// aapt resource value: 0x7f0800c3
			public static int dz = 2131230915;
			
			// aapt resource value: 0x7f0800c4
			public static int ec = 2131230916;
			
			// aapt resource value: 0x7f0800c5
			public static int ee = 2131230917;
			
			// aapt resource value: 0x7f0800c6
			public static int eg = 2131230918;
			
			// aapt resource value: 0x7f0800c7
			public static int eh = 2131230919;
			
			// aapt resource value: 0x7f0800c8
			public static int er = 2131230920;
			
			// aapt resource value: 0x7f0800c9
			public static int es = 2131230921;
			
			// aapt resource value: 0x7f0800ca
			public static int et = 2131230922;
			
			// aapt resource value: 0x7f0800cb
			public static int fi = 2131230923;
			
			// aapt resource value: 0x7f0800cc
			public static int fingerprint_dialog_error = 2131230924;
			
			// aapt resource value: 0x7f0800cd
			public static int fingerprint_dialog_fp_icon = 2131230925;
			
			// aapt resource value: 0x7f0800ce
			public static int fj = 2131230926;
			
			// aapt resource value: 0x7f0800cf
			public static int fk = 2131230927;
			
			// aapt resource value: 0x7f0800d0
			public static int fm = 2131230928;
			
			// aapt resource value: 0x7f0800d1
			public static int fo = 2131230929;
			
			// aapt resource value: 0x7f0800d2
			public static int fr = 2131230930;
			
			// aapt resource value: 0x7f080144
			public static int freshchattext_editor = 2131231044;
			
			// aapt resource value: 0x7f0800d3
			public static int freshchat_alert_dialog_background = 2131230931;
			
			// aapt resource value: 0x7f0800d4
			public static int freshchat_bg_texture = 2131230932;
			
			// aapt resource value: 0x7f0800d5
			public static int freshchat_bottomsheet_background = 2131230933;
			
			// aapt resource value: 0x7f0800d6
			public static int freshchat_bottomsheet_close_icon = 2131230934;
			
			// aapt resource value: 0x7f0800d7
			public static int freshchat_bottomsheet_cross_btn_bg = 2131230935;
			
			// aapt resource value: 0x7f0800d8
			public static int freshchat_bottomsheet_list_item_selector = 2131230936;
			
			// aapt resource value: 0x7f0800d9
			public static int freshchat_bottomsheet_search_bg = 2131230937;
			
			// aapt resource value: 0x7f0800da
			public static int freshchat_bottomsheet_search_bg_active = 2131230938;
			
			// aapt resource value: 0x7f0800db
			public static int freshchat_bottomsheet_search_bg_inactive = 2131230939;
			
			// aapt resource value: 0x7f0800dc
			public static int freshchat_bottomsheet_search_icon = 2131230940;
			
			// aapt resource value: 0x7f0800dd
			public static int freshchat_calendar_email_secondary_button_bg = 2131230941;
			
			// aapt resource value: 0x7f0800de
			public static int freshchat_calendar_timeslot_item_selector = 2131230942;
			
			// aapt resource value: 0x7f0800df
			public static int freshchat_calendar_timeslot_normal = 2131230943;
			
			// aapt resource value: 0x7f0800e0
			public static int freshchat_calendar_timeslot_selected = 2131230944;
			
			// aapt resource value: 0x7f0800e1
			public static int freshchat_carousel_card_background = 2131230945;
			
			// aapt resource value: 0x7f0800e2
			public static int freshchat_carousel_card_button_bg = 2131230946;
			
			// aapt resource value: 0x7f0800e3
			public static int freshchat_carousel_card_error_image = 2131230947;
			
			// aapt resource value: 0x7f0800e4
			public static int freshchat_carousel_card_placeholder_image = 2131230948;
			
			// aapt resource value: 0x7f0800e5
			public static int freshchat_carousel_card_view_button_bg = 2131230949;
			
			// aapt resource value: 0x7f0800e6
			public static int freshchat_carousel_card_view_button_selected_bg = 2131230950;
			
			// aapt resource value: 0x7f0800e7
			public static int freshchat_carousel_card_view_button_unselected_bg = 2131230951;
			
			// aapt resource value: 0x7f0800e8
			public static int freshchat_carousel_error_bg = 2131230952;
			
			// aapt resource value: 0x7f0800e9
			public static int freshchat_category_alt_text_bg = 2131230953;
			
			// aapt resource value: 0x7f0800ea
			public static int freshchat_channel_alt_text_bg = 2131230954;
			
			// aapt resource value: 0x7f0800eb
			public static int freshchat_channel_unread_count_bg = 2131230955;
			
			// aapt resource value: 0x7f0800ec
			public static int freshchat_chat_bubble_left = 2131230956;
			
			// aapt resource value: 0x7f0800ed
			public static int freshchat_chat_bubble_right = 2131230957;
			
			// aapt resource value: 0x7f0800ee
			public static int freshchat_checkbox_bg = 2131230958;
			
			// aapt resource value: 0x7f0800ef
			public static int freshchat_checkbox_selected = 2131230959;
			
			// aapt resource value: 0x7f0800f0
			public static int freshchat_checkbox_unselected = 2131230960;
			
			// aapt resource value: 0x7f0800f1
			public static int freshchat_contact_us_btn_bg = 2131230961;
			
			// aapt resource value: 0x7f0800f2
			public static int freshchat_country_code_sheet_icon = 2131230962;
			
			// aapt resource value: 0x7f0800f3
			public static int freshchat_country_flag_background = 2131230963;
			
			// aapt resource value: 0x7f0800f4
			public static int freshchat_cross_icon = 2131230964;
			
			// aapt resource value: 0x7f0800f5
			public static int freshchat_default_background = 2131230965;
			
			// aapt resource value: 0x7f0800f6
			public static int freshchat_dialog_background = 2131230966;
			
			// aapt resource value: 0x7f0800f7
			public static int freshchat_dotted_line = 2131230967;
			
			// aapt resource value: 0x7f0800f9
			public static int freshchat_dropdown_select_all_button_bg = 2131230969;
			
			// aapt resource value: 0x7f0800fa
			public static int freshchat_dropdown_send_btn_ripple = 2131230970;
			
			// aapt resource value: 0x7f0800f8
			public static int freshchat_drop_down_box_bg = 2131230968;
			
			// aapt resource value: 0x7f0800fb
			public static int freshchat_empty = 2131230971;
			
			// aapt resource value: 0x7f0800fc
			public static int freshchat_error = 2131230972;
			
			// aapt resource value: 0x7f0800fd
			public static int freshchat_error_image = 2131230973;
			
			// aapt resource value: 0x7f0800fe
			public static int freshchat_faq_category_listitem_bg = 2131230974;
			
			// aapt resource value: 0x7f0800ff
			public static int freshchat_ic_action_contact_us = 2131230975;
			
			// aapt resource value: 0x7f080100
			public static int freshchat_ic_action_search_dark = 2131230976;
			
			// aapt resource value: 0x7f080101
			public static int freshchat_ic_action_search_light = 2131230977;
			
			// aapt resource value: 0x7f080102
			public static int freshchat_ic_attach = 2131230978;
			
			// aapt resource value: 0x7f080103
			public static int freshchat_ic_bot_calendar = 2131230979;
			
			// aapt resource value: 0x7f080104
			public static int freshchat_ic_bot_faq = 2131230980;
			
			// aapt resource value: 0x7f080105
			public static int freshchat_ic_calendar = 2131230981;
			
			// aapt resource value: 0x7f080106
			public static int freshchat_ic_calendar_agent_avatar = 2131230982;
			
			// aapt resource value: 0x7f080107
			public static int freshchat_ic_calendar_awaiting_confirmation = 2131230983;
			
			// aapt resource value: 0x7f080108
			public static int freshchat_ic_calendar_cancel_invite = 2131230984;
			
			// aapt resource value: 0x7f080109
			public static int freshchat_ic_calendar_close = 2131230985;
			
			// aapt resource value: 0x7f08010a
			public static int freshchat_ic_calendar_customer_avatar = 2131230986;
			
			// aapt resource value: 0x7f08010b
			public static int freshchat_ic_calendar_error = 2131230987;
			
			// aapt resource value: 0x7f08010c
			public static int freshchat_ic_calendar_scheduled = 2131230988;
			
			// aapt resource value: 0x7f08010d
			public static int freshchat_ic_calendar_time = 2131230989;
			
			// aapt resource value: 0x7f08010e
			public static int freshchat_ic_cancel = 2131230990;
			
			// aapt resource value: 0x7f08010f
			public static int freshchat_ic_clear_search = 2131230991;
			
			// aapt resource value: 0x7f080110
			public static int freshchat_ic_drag_to_close_line = 2131230992;
			
			// aapt resource value: 0x7f080111
			public static int freshchat_ic_drop_down_btn = 2131230993;
			
			// aapt resource value: 0x7f080112
			public static int freshchat_ic_image_loading_placeholder = 2131230994;
			
			// aapt resource value: 0x7f080113
			public static int freshchat_ic_message_status_pending = 2131230995;
			
			// aapt resource value: 0x7f080114
			public static int freshchat_ic_message_status_sent = 2131230996;
			
			// aapt resource value: 0x7f080115
			public static int freshchat_ic_more_button = 2131230997;
			
			// aapt resource value: 0x7f080116
			public static int freshchat_ic_play = 2131230998;
			
			// aapt resource value: 0x7f080117
			public static int freshchat_ic_record = 2131230999;
			
			// aapt resource value: 0x7f080118
			public static int freshchat_ic_selected = 2131231000;
			
			// aapt resource value: 0x7f080119
			public static int freshchat_ic_send = 2131231001;
			
			// aapt resource value: 0x7f08011a
			public static int freshchat_ic_send_button = 2131231002;
			
			// aapt resource value: 0x7f08011b
			public static int freshchat_ic_send_normal = 2131231003;
			
			// aapt resource value: 0x7f08011c
			public static int freshchat_ic_stop = 2131231004;
			
			// aapt resource value: 0x7f08011d
			public static int freshchat_ic_unread_count = 2131231005;
			
			// aapt resource value: 0x7f08011e
			public static int freshchat_ic_upload_attachment = 2131231006;
			
			// aapt resource value: 0x7f08011f
			public static int freshchat_last_btn_flow_layout = 2131231007;
			
			// aapt resource value: 0x7f080120
			public static int freshchat_list_item_bot_faq_bg = 2131231008;
			
			// aapt resource value: 0x7f080121
			public static int freshchat_live_translate_icon = 2131231009;
			
			// aapt resource value: 0x7f080122
			public static int freshchat_message_chip_bg = 2131231010;
			
			// aapt resource value: 0x7f080123
			public static int freshchat_message_file_bg = 2131231011;
			
			// aapt resource value: 0x7f080124
			public static int freshchat_message_file_icon = 2131231012;
			
			// aapt resource value: 0x7f080125
			public static int freshchat_message_file_preview_placeholder = 2131231013;
			
			// aapt resource value: 0x7f080126
			public static int freshchat_message_file_size_type_separator = 2131231014;
			
			// aapt resource value: 0x7f080127
			public static int freshchat_message_list_bg = 2131231015;
			
			// aapt resource value: 0x7f080128
			public static int freshchat_message_unknown_bg = 2131231016;
			
			// aapt resource value: 0x7f080129
			public static int freshchat_message_unknown_icon = 2131231017;
			
			// aapt resource value: 0x7f08012a
			public static int freshchat_multiselect_carousel_primary_button = 2131231018;
			
			// aapt resource value: 0x7f08012b
			public static int freshchat_multiselect_carousel_submit_button_bg = 2131231019;
			
			// aapt resource value: 0x7f08012c
			public static int freshchat_new_messages_button_bg = 2131231020;
			
			// aapt resource value: 0x7f08012d
			public static int freshchat_no_internet = 2131231021;
			
			// aapt resource value: 0x7f08012e
			public static int freshchat_opinion_feedback_bg = 2131231022;
			
			// aapt resource value: 0x7f08012f
			public static int freshchat_opinion_feedback_item_selected_bg = 2131231023;
			
			// aapt resource value: 0x7f080130
			public static int freshchat_opinion_feedback_item_un_selected_bg = 2131231024;
			
			// aapt resource value: 0x7f080132
			public static int freshchat_opinion_feedback_selector = 2131231026;
			
			// aapt resource value: 0x7f080131
			public static int freshchat_opinion_feedback_select_bg = 2131231025;
			
			// aapt resource value: 0x7f080133
			public static int freshchat_original_message_bar = 2131231027;
			
			// aapt resource value: 0x7f080134
			public static int freshchat_picture_message_placeholder_image = 2131231028;
			
			// aapt resource value: 0x7f080135
			public static int freshchat_progressbar_background = 2131231029;
			
			// aapt resource value: 0x7f080136
			public static int freshchat_progressbar_bg = 2131231030;
			
			// aapt resource value: 0x7f080137
			public static int freshchat_quick_actions_button_background = 2131231031;
			
			// aapt resource value: 0x7f080138
			public static int freshchat_quick_actions_button_gradient = 2131231032;
			
			// aapt resource value: 0x7f080139
			public static int freshchat_quick_actions_button_pressed = 2131231033;
			
			// aapt resource value: 0x7f08013a
			public static int freshchat_quick_actions_button_unpressed = 2131231034;
			
			// aapt resource value: 0x7f08013b
			public static int freshchat_quick_actions_menu_popup = 2131231035;
			
			// aapt resource value: 0x7f08013c
			public static int freshchat_quick_actions_slash_command_popup = 2131231036;
			
			// aapt resource value: 0x7f08013d
			public static int freshchat_resend_otp_background = 2131231037;
			
			// aapt resource value: 0x7f08013e
			public static int freshchat_selected_country_flag_background = 2131231038;
			
			// aapt resource value: 0x7f08013f
			public static int freshchat_send_button_background = 2131231039;
			
			// aapt resource value: 0x7f080140
			public static int freshchat_translation_toggle_button_bg = 2131231040;
			
			// aapt resource value: 0x7f080141
			public static int freshchat_voice_message_seekbar = 2131231041;
			
			// aapt resource value: 0x7f080142
			public static int freshchat_voice_message_seekbar_thumb = 2131231042;
			
			// aapt resource value: 0x7f080143
			public static int freshchat_voice_visualizer_drawable = 2131231043;
			
			// aapt resource value: 0x7f080145
			public static int ga = 2131231045;
			
			// aapt resource value: 0x7f080146
			public static int gb = 2131231046;
			
			// aapt resource value: 0x7f080147
			public static int gd = 2131231047;
			
			// aapt resource value: 0x7f080148
			public static int ge = 2131231048;
			
			// aapt resource value: 0x7f080149
			public static int gf = 2131231049;
			
			// aapt resource value: 0x7f08014a
			public static int gg = 2131231050;
			
			// aapt resource value: 0x7f08014b
			public static int gh = 2131231051;
			
			// aapt resource value: 0x7f08014c
			public static int gi = 2131231052;
			
			// aapt resource value: 0x7f08014d
			public static int gl = 2131231053;
			
			// aapt resource value: 0x7f08014e
			public static int gm = 2131231054;
			
			// aapt resource value: 0x7f08014f
			public static int gn = 2131231055;
			
			// aapt resource value: 0x7f080150
			public static int gp = 2131231056;
			
			// aapt resource value: 0x7f080151
			public static int gq = 2131231057;
			
			// aapt resource value: 0x7f080152
			public static int gr = 2131231058;
			
			// aapt resource value: 0x7f080153
			public static int gs = 2131231059;
			
			// aapt resource value: 0x7f080154
			public static int gt = 2131231060;
			
			// aapt resource value: 0x7f080155
			public static int gu = 2131231061;
			
			// aapt resource value: 0x7f080156
			public static int gw = 2131231062;
			
			// aapt resource value: 0x7f080157
			public static int gy = 2131231063;
			
			// aapt resource value: 0x7f080158
			public static int hk = 2131231064;
			
			// aapt resource value: 0x7f080159
			public static int hm = 2131231065;
			
			// aapt resource value: 0x7f08015a
			public static int hn = 2131231066;
			
			// aapt resource value: 0x7f08015b
			public static int hr = 2131231067;
			
			// aapt resource value: 0x7f08015c
			public static int ht = 2131231068;
			
			// aapt resource value: 0x7f08015d
			public static int hu = 2131231069;
			
			// aapt resource value: 0x7f08015e
			public static int ic_arrow_back_black_24 = 2131231070;
			
			// aapt resource value: 0x7f08015f
			public static int ic_arrow_down_24dp = 2131231071;
			
			// aapt resource value: 0x7f080160
			public static int ic_calendar_month_24 = 2131231072;
			
			// aapt resource value: 0x7f080161
			public static int ic_call_answer = 2131231073;
			
			// aapt resource value: 0x7f080162
			public static int ic_call_answer_low = 2131231074;
			
			// aapt resource value: 0x7f080163
			public static int ic_call_answer_video = 2131231075;
			
			// aapt resource value: 0x7f080164
			public static int ic_call_answer_video_low = 2131231076;
			
			// aapt resource value: 0x7f080165
			public static int ic_call_decline = 2131231077;
			
			// aapt resource value: 0x7f080166
			public static int ic_call_decline_low = 2131231078;
			
			// aapt resource value: 0x7f080167
			public static int ic_clear_black_24 = 2131231079;
			
			// aapt resource value: 0x7f080168
			public static int ic_clock_black_24dp = 2131231080;
			
			// aapt resource value: 0x7f080169
			public static int ic_freshchat_quick_actions_button_nav = 2131231081;
			
			// aapt resource value: 0x7f08016a
			public static int ic_freshchat_quick_actions_menu_button = 2131231082;
			
			// aapt resource value: 0x7f08016b
			public static int ic_freshchat_quick_actions_slash_icon = 2131231083;
			
			// aapt resource value: 0x7f08016c
			public static int ic_freshworks = 2131231084;
			
			// aapt resource value: 0x7f08016d
			public static int ic_keyboard_black_24dp = 2131231085;
			
			// aapt resource value: 0x7f08016e
			public static int ic_line_density_medium_24 = 2131231086;
			
			// aapt resource value: 0x7f08016f
			public static int ic_m3_chip_check = 2131231087;
			
			// aapt resource value: 0x7f080170
			public static int ic_m3_chip_checked_circle = 2131231088;
			
			// aapt resource value: 0x7f080171
			public static int ic_m3_chip_close = 2131231089;
			
			// aapt resource value: 0x7f080172
			public static int ic_mtrl_checked_circle = 2131231090;
			
			// aapt resource value: 0x7f080173
			public static int ic_mtrl_chip_checked_black = 2131231091;
			
			// aapt resource value: 0x7f080174
			public static int ic_mtrl_chip_checked_circle = 2131231092;
			
			// aapt resource value: 0x7f080175
			public static int ic_mtrl_chip_close_circle = 2131231093;
			
			// aapt resource value: 0x7f080176
			public static int ic_qr_code = 2131231094;
			
			// aapt resource value: 0x7f080177
			public static int ic_search_black_24 = 2131231095;
			
			// aapt resource value: 0x7f080178
			public static int id = 2131231096;
			
			// aapt resource value: 0x7f080179
			public static int ie = 2131231097;
			
			// aapt resource value: 0x7f08017a
			public static int il = 2131231098;
			
			// aapt resource value: 0x7f08017b
			public static int im = 2131231099;
			
			// aapt resource value: 0x7f08017c
			public static int @in = 2131231100;
			
			// aapt resource value: 0x7f08017d
			public static int io = 2131231101;
			
			// aapt resource value: 0x7f08017e
			public static int iq = 2131231102;
			
			// aapt resource value: 0x7f08017f
			public static int ir = 2131231103;
			
			// aapt resource value: 0x7f080180
			public static int @is = 2131231104;
			
			// aapt resource value: 0x7f080181
			public static int it = 2131231105;
			
			// aapt resource value: 0x7f080182
			public static int je = 2131231106;
			
			// aapt resource value: 0x7f080183
			public static int jm = 2131231107;
			
			// aapt resource value: 0x7f080184
			public static int jo = 2131231108;
			
			// aapt resource value: 0x7f080185
			public static int jp = 2131231109;
			
			// aapt resource value: 0x7f080186
			public static int ke = 2131231110;
			
			// aapt resource value: 0x7f080187
			public static int kg = 2131231111;
			
			// aapt resource value: 0x7f080188
			public static int kh = 2131231112;
			
			// aapt resource value: 0x7f080189
			public static int ki = 2131231113;
			
			// aapt resource value: 0x7f08018a
			public static int km = 2131231114;
			
			// aapt resource value: 0x7f08018b
			public static int kn = 2131231115;
			
			// aapt resource value: 0x7f08018c
			public static int kp = 2131231116;
			
			// aapt resource value: 0x7f08018d
			public static int kr = 2131231117;
			
			// aapt resource value: 0x7f08018e
			public static int kw = 2131231118;
			
			// aapt resource value: 0x7f08018f
			public static int ky = 2131231119;
			
			// aapt resource value: 0x7f080190
			public static int kz = 2131231120;
			
			// aapt resource value: 0x7f080191
			public static int la = 2131231121;
			
			// aapt resource value: 0x7f080192
			public static int lb = 2131231122;
			
			// aapt resource value: 0x7f080193
			public static int lc = 2131231123;
			
			// aapt resource value: 0x7f080194
			public static int li = 2131231124;
			
			// aapt resource value: 0x7f080195
			public static int lk = 2131231125;
			
			// aapt resource value: 0x7f080196
			public static int lr = 2131231126;
			
			// aapt resource value: 0x7f080197
			public static int ls = 2131231127;
			
			// aapt resource value: 0x7f080198
			public static int lt = 2131231128;
			
			// aapt resource value: 0x7f080199
			public static int lu = 2131231129;
			
			// aapt resource value: 0x7f08019a
			public static int lv = 2131231130;
			
			// aapt resource value: 0x7f08019b
			public static int ly = 2131231131;
			
			// aapt resource value: 0x7f08019c
			public static int m3_appbar_background = 2131231132;
			
			// aapt resource value: 0x7f08019d
			public static int m3_avd_hide_password = 2131231133;
			
			// aapt resource value: 0x7f08019e
			public static int m3_avd_show_password = 2131231134;
			
			// aapt resource value: 0x7f08019f
			public static int m3_bottom_sheet_drag_handle = 2131231135;
			
			// aapt resource value: 0x7f0801a0
			public static int m3_password_eye = 2131231136;
			
			// aapt resource value: 0x7f0801a1
			public static int m3_popupmenu_background_overlay = 2131231137;
			
			// aapt resource value: 0x7f0801a2
			public static int m3_radiobutton_ripple = 2131231138;
			
			// aapt resource value: 0x7f0801a3
			public static int m3_selection_control_ripple = 2131231139;
			
			// aapt resource value: 0x7f0801a4
			public static int m3_tabs_background = 2131231140;
			
			// aapt resource value: 0x7f0801a5
			public static int m3_tabs_line_indicator = 2131231141;
			
			// aapt resource value: 0x7f0801a6
			public static int m3_tabs_rounded_line_indicator = 2131231142;
			
			// aapt resource value: 0x7f0801a7
			public static int m3_tabs_transparent_background = 2131231143;
			
			// aapt resource value: 0x7f0801a8
			public static int ma = 2131231144;
			
			// aapt resource value: 0x7f0801a9
			public static int material_cursor_drawable = 2131231145;
			
			// aapt resource value: 0x7f0801aa
			public static int material_ic_calendar_black_24dp = 2131231146;
			
			// aapt resource value: 0x7f0801ab
			public static int material_ic_clear_black_24dp = 2131231147;
			
			// aapt resource value: 0x7f0801ac
			public static int material_ic_edit_black_24dp = 2131231148;
			
			// aapt resource value: 0x7f0801ad
			public static int material_ic_keyboard_arrow_left_black_24dp = 2131231149;
			
			// aapt resource value: 0x7f0801ae
			public static int material_ic_keyboard_arrow_next_black_24dp = 2131231150;
			
			// aapt resource value: 0x7f0801af
			public static int material_ic_keyboard_arrow_previous_black_24dp = 2131231151;
			
			// aapt resource value: 0x7f0801b0
			public static int material_ic_keyboard_arrow_right_black_24dp = 2131231152;
			
			// aapt resource value: 0x7f0801b1
			public static int material_ic_menu_arrow_down_black_24dp = 2131231153;
			
			// aapt resource value: 0x7f0801b2
			public static int material_ic_menu_arrow_up_black_24dp = 2131231154;
			
			// aapt resource value: 0x7f0801b3
			public static int mc = 2131231155;
			
			// aapt resource value: 0x7f0801b4
			public static int md = 2131231156;
			
			// aapt resource value: 0x7f0801b5
			public static int me = 2131231157;
			
			// aapt resource value: 0x7f0801b6
			public static int mf = 2131231158;
			
			// aapt resource value: 0x7f0801b7
			public static int mg = 2131231159;
			
			// aapt resource value: 0x7f0801b8
			public static int mh = 2131231160;
			
			// aapt resource value: 0x7f0801b9
			public static int mk = 2131231161;
			
			// aapt resource value: 0x7f0801ba
			public static int ml = 2131231162;
			
			// aapt resource value: 0x7f0801bb
			public static int mm = 2131231163;
			
			// aapt resource value: 0x7f0801bc
			public static int mn = 2131231164;
			
			// aapt resource value: 0x7f0801bd
			public static int mo = 2131231165;
			
			// aapt resource value: 0x7f0801be
			public static int mp = 2131231166;
			
			// aapt resource value: 0x7f0801bf
			public static int mq = 2131231167;
			
			// aapt resource value: 0x7f0801c0
			public static int mr = 2131231168;
			
			// aapt resource value: 0x7f0801c1
			public static int ms = 2131231169;
			
			// aapt resource value: 0x7f0801c2
			public static int mt = 2131231170;
			
			// aapt resource value: 0x7f0801c3
			public static int mtrl_bottomsheet_drag_handle = 2131231171;
			
			// aapt resource value: 0x7f0801c4
			public static int mtrl_checkbox_button = 2131231172;
			
			// aapt resource value: 0x7f0801c5
			public static int mtrl_checkbox_button_checked_unchecked = 2131231173;
			
			// aapt resource value: 0x7f0801c6
			public static int mtrl_checkbox_button_icon = 2131231174;
			
			// aapt resource value: 0x7f0801c7
			public static int mtrl_checkbox_button_icon_checked_indeterminate = 2131231175;
			
			// aapt resource value: 0x7f0801c8
			public static int mtrl_checkbox_button_icon_checked_unchecked = 2131231176;
			
			// aapt resource value: 0x7f0801c9
			public static int mtrl_checkbox_button_icon_indeterminate_checked = 2131231177;
			
			// aapt resource value: 0x7f0801ca
			public static int mtrl_checkbox_button_icon_indeterminate_unchecked = 2131231178;
			
			// aapt resource value: 0x7f0801cb
			public static int mtrl_checkbox_button_icon_unchecked_checked = 2131231179;
			
			// aapt resource value: 0x7f0801cc
			public static int mtrl_checkbox_button_icon_unchecked_indeterminate = 2131231180;
			
			// aapt resource value: 0x7f0801cd
			public static int mtrl_checkbox_button_unchecked_checked = 2131231181;
			
			// aapt resource value: 0x7f0801ce
			public static int mtrl_dialog_background = 2131231182;
			
			// aapt resource value: 0x7f0801cf
			public static int mtrl_dropdown_arrow = 2131231183;
			
			// aapt resource value: 0x7f0801d0
			public static int mtrl_ic_arrow_drop_down = 2131231184;
			
			// aapt resource value: 0x7f0801d1
			public static int mtrl_ic_arrow_drop_up = 2131231185;
			
			// aapt resource value: 0x7f0801d2
			public static int mtrl_ic_cancel = 2131231186;
			
			// aapt resource value: 0x7f0801d4
			public static int mtrl_ic_checkbox_checked = 2131231188;
			
			// aapt resource value: 0x7f0801d5
			public static int mtrl_ic_checkbox_unchecked = 2131231189;
			
			// aapt resource value: 0x7f0801d3
			public static int mtrl_ic_check_mark = 2131231187;
			
			// aapt resource value: 0x7f0801d6
			public static int mtrl_ic_error = 2131231190;
			
			// aapt resource value: 0x7f0801d7
			public static int mtrl_ic_indeterminate = 2131231191;
			
			// aapt resource value: 0x7f0801d8
			public static int mtrl_navigation_bar_item_background = 2131231192;
			
			// aapt resource value: 0x7f0801d9
			public static int mtrl_popupmenu_background = 2131231193;
			
			// aapt resource value: 0x7f0801da
			public static int mtrl_popupmenu_background_overlay = 2131231194;
			
			// aapt resource value: 0x7f0801db
			public static int mtrl_switch_thumb = 2131231195;
			
			// aapt resource value: 0x7f0801dc
			public static int mtrl_switch_thumb_checked = 2131231196;
			
			// aapt resource value: 0x7f0801dd
			public static int mtrl_switch_thumb_checked_pressed = 2131231197;
			
			// aapt resource value: 0x7f0801de
			public static int mtrl_switch_thumb_checked_unchecked = 2131231198;
			
			// aapt resource value: 0x7f0801df
			public static int mtrl_switch_thumb_pressed = 2131231199;
			
			// aapt resource value: 0x7f0801e0
			public static int mtrl_switch_thumb_pressed_checked = 2131231200;
			
			// aapt resource value: 0x7f0801e1
			public static int mtrl_switch_thumb_pressed_unchecked = 2131231201;
			
			// aapt resource value: 0x7f0801e2
			public static int mtrl_switch_thumb_unchecked = 2131231202;
			
			// aapt resource value: 0x7f0801e3
			public static int mtrl_switch_thumb_unchecked_checked = 2131231203;
			
			// aapt resource value: 0x7f0801e4
			public static int mtrl_switch_thumb_unchecked_pressed = 2131231204;
			
			// aapt resource value: 0x7f0801e5
			public static int mtrl_switch_track = 2131231205;
			
			// aapt resource value: 0x7f0801e6
			public static int mtrl_switch_track_decoration = 2131231206;
			
			// aapt resource value: 0x7f0801e7
			public static int mtrl_tabs_default_indicator = 2131231207;
			
			// aapt resource value: 0x7f0801e8
			public static int mu = 2131231208;
			
			// aapt resource value: 0x7f0801e9
			public static int mv = 2131231209;
			
			// aapt resource value: 0x7f0801ea
			public static int mw = 2131231210;
			
			// aapt resource value: 0x7f0801eb
			public static int mx = 2131231211;
			
			// aapt resource value: 0x7f0801ec
			public static int my = 2131231212;
			
			// aapt resource value: 0x7f0801ed
			public static int mz = 2131231213;
			
			// aapt resource value: 0x7f0801ee
			public static int na = 2131231214;
			
			// aapt resource value: 0x7f0801ef
			public static int navigation_empty_icon = 2131231215;
			
			// aapt resource value: 0x7f0801f0
			public static int nc = 2131231216;
			
			// aapt resource value: 0x7f0801f1
			public static int ne = 2131231217;
			
			// aapt resource value: 0x7f0801f2
			public static int nf = 2131231218;
			
			// aapt resource value: 0x7f0801f3
			public static int ng = 2131231219;
			
			// aapt resource value: 0x7f0801f4
			public static int ni = 2131231220;
			
			// aapt resource value: 0x7f0801f5
			public static int nl = 2131231221;
			
			// aapt resource value: 0x7f0801f6
			public static int no = 2131231222;
			
			// aapt resource value: 0x7f0801f7
			public static int notification_action_background = 2131231223;
			
			// aapt resource value: 0x7f0801f8
			public static int notification_bg = 2131231224;
			
			// aapt resource value: 0x7f0801f9
			public static int notification_bg_low = 2131231225;
			
			// aapt resource value: 0x7f0801fa
			public static int notification_bg_low_normal = 2131231226;
			
			// aapt resource value: 0x7f0801fb
			public static int notification_bg_low_pressed = 2131231227;
			
			// aapt resource value: 0x7f0801fc
			public static int notification_bg_normal = 2131231228;
			
			// aapt resource value: 0x7f0801fd
			public static int notification_bg_normal_pressed = 2131231229;
			
			// aapt resource value: 0x7f0801fe
			public static int notification_icon_background = 2131231230;
			
			// aapt resource value: 0x7f0801ff
			public static int notification_oversize_large_icon_bg = 2131231231;
			
			// aapt resource value: 0x7f080200
			public static int notification_template_icon_bg = 2131231232;
			
			// aapt resource value: 0x7f080201
			public static int notification_template_icon_low_bg = 2131231233;
			
			// aapt resource value: 0x7f080202
			public static int notification_tile_bg = 2131231234;
			
			// aapt resource value: 0x7f080203
			public static int notify_panel_notification_icon_bg = 2131231235;
			
			// aapt resource value: 0x7f080204
			public static int np = 2131231236;
			
			// aapt resource value: 0x7f080205
			public static int nr = 2131231237;
			
			// aapt resource value: 0x7f080206
			public static int nu = 2131231238;
			
			// aapt resource value: 0x7f080207
			public static int nz = 2131231239;
			
			// aapt resource value: 0x7f080208
			public static int om = 2131231240;
			
			// aapt resource value: 0x7f080209
			public static int pa = 2131231241;
			
			// aapt resource value: 0x7f08020a
			public static int pe = 2131231242;
			
			// aapt resource value: 0x7f08020b
			public static int pf = 2131231243;
			
			// aapt resource value: 0x7f08020c
			public static int pg = 2131231244;
			
			// aapt resource value: 0x7f08020d
			public static int ph = 2131231245;
			
			// aapt resource value: 0x7f08020e
			public static int pk = 2131231246;
			
			// aapt resource value: 0x7f08020f
			public static int pl = 2131231247;
			
			// aapt resource value: 0x7f080210
			public static int pm = 2131231248;
			
			// aapt resource value: 0x7f080211
			public static int pn = 2131231249;
			
			// aapt resource value: 0x7f080212
			public static int pr = 2131231250;
			
			// aapt resource value: 0x7f080213
			public static int preference_list_divider_material = 2131231251;
			
			// aapt resource value: 0x7f080214
			public static int ps = 2131231252;
			
			// aapt resource value: 0x7f080215
			public static int pt = 2131231253;
			
			// aapt resource value: 0x7f080216
			public static int pw = 2131231254;
			
			// aapt resource value: 0x7f080217
			public static int py = 2131231255;
			
			// aapt resource value: 0x7f080218
			public static int qa = 2131231256;
			
			// aapt resource value: 0x7f080219
			public static int re = 2131231257;
			
			// aapt resource value: 0x7f08021a
			public static int ro = 2131231258;
			
			// aapt resource value: 0x7f08021b
			public static int rs = 2131231259;
			
			// aapt resource value: 0x7f08021c
			public static int ru = 2131231260;
			
			// aapt resource value: 0x7f08021d
			public static int rw = 2131231261;
			
			// aapt resource value: 0x7f08021e
			public static int sa = 2131231262;
			
			// aapt resource value: 0x7f08021f
			public static int sb = 2131231263;
			
			// aapt resource value: 0x7f080220
			public static int sc = 2131231264;
			
			// aapt resource value: 0x7f080221
			public static int sd = 2131231265;
			
			// aapt resource value: 0x7f080222
			public static int se = 2131231266;
			
			// aapt resource value: 0x7f080223
			public static int sg = 2131231267;
			
			// aapt resource value: 0x7f080224
			public static int sh = 2131231268;
			
			// aapt resource value: 0x7f080225
			public static int si = 2131231269;
			
			// aapt resource value: 0x7f080226
			public static int signature_pad_background = 2131231270;
			
			// aapt resource value: 0x7f080227
			public static int sj = 2131231271;
			
			// aapt resource value: 0x7f080228
			public static int sk = 2131231272;
			
			// aapt resource value: 0x7f080229
			public static int sl = 2131231273;
			
			// aapt resource value: 0x7f08022a
			public static int sm = 2131231274;
			
			// aapt resource value: 0x7f08022b
			public static int sn = 2131231275;
			
			// aapt resource value: 0x7f08022c
			public static int so = 2131231276;
			
			// aapt resource value: 0x7f08022d
			public static int sr = 2131231277;
			
			// aapt resource value: 0x7f08022e
			public static int ss = 2131231278;
			
			// aapt resource value: 0x7f08022f
			public static int st = 2131231279;
			
			// aapt resource value: 0x7f080230
			public static int sv = 2131231280;
			
			// aapt resource value: 0x7f080231
			public static int sx = 2131231281;
			
			// aapt resource value: 0x7f080232
			public static int sy = 2131231282;
			
			// aapt resource value: 0x7f080233
			public static int sz = 2131231283;
			
			// aapt resource value: 0x7f080234
			public static int tc = 2131231284;
			
			// aapt resource value: 0x7f080235
			public static int td = 2131231285;
			
			// aapt resource value: 0x7f080236
			public static int test_level_drawable = 2131231286;
			
			// aapt resource value: 0x7f080237
			public static int tf = 2131231287;
			
			// aapt resource value: 0x7f080238
			public static int tg = 2131231288;
			
			// aapt resource value: 0x7f080239
			public static int th = 2131231289;
			
			// aapt resource value: 0x7f08023a
			public static int tj = 2131231290;
			
			// aapt resource value: 0x7f08023b
			public static int tk = 2131231291;
			
			// aapt resource value: 0x7f08023c
			public static int tl = 2131231292;
			
			// aapt resource value: 0x7f08023d
			public static int tm = 2131231293;
			
			// aapt resource value: 0x7f08023e
			public static int tn = 2131231294;
			
			// aapt resource value: 0x7f08023f
			public static int to = 2131231295;
			
			// aapt resource value: 0x7f080240
			public static int tooltip_frame_dark = 2131231296;
			
			// aapt resource value: 0x7f080241
			public static int tooltip_frame_light = 2131231297;
			
			// aapt resource value: 0x7f080242
			public static int tr = 2131231298;
			
			// aapt resource value: 0x7f080243
			public static int tt = 2131231299;
			
			// aapt resource value: 0x7f080244
			public static int tv = 2131231300;
			
			// aapt resource value: 0x7f080245
			public static int tw = 2131231301;
			
			// aapt resource value: 0x7f080246
			public static int tz = 2131231302;
			
			// aapt resource value: 0x7f080247
			public static int ua = 2131231303;
			
			// aapt resource value: 0x7f080248
			public static int ug = 2131231304;
			
			// aapt resource value: 0x7f080249
			public static int um = 2131231305;
			
			// aapt resource value: 0x7f08024a
			public static int us = 2131231306;
			
			// aapt resource value: 0x7f08024b
			public static int uy = 2131231307;
			
			// aapt resource value: 0x7f08024c
			public static int uz = 2131231308;
			
			// aapt resource value: 0x7f08024d
			public static int va = 2131231309;
			
			// aapt resource value: 0x7f08024e
			public static int vc = 2131231310;
			
			// aapt resource value: 0x7f08024f
			public static int ve = 2131231311;
			
			// aapt resource value: 0x7f080250
			public static int vg = 2131231312;
			
			// aapt resource value: 0x7f080251
			public static int vi = 2131231313;
			
			// aapt resource value: 0x7f080252
			public static int vn = 2131231314;
			
			// aapt resource value: 0x7f080253
			public static int vu = 2131231315;
			
			// aapt resource value: 0x7f080254
			public static int wf = 2131231316;
			
			// aapt resource value: 0x7f080255
			public static int ws = 2131231317;
			
			// aapt resource value: 0x7f080256
			public static int xk = 2131231318;
			
			// aapt resource value: 0x7f080257
			public static int ye = 2131231319;
			
			// aapt resource value: 0x7f080258
			public static int yt = 2131231320;
			
			// aapt resource value: 0x7f080259
			public static int za = 2131231321;
			
			// aapt resource value: 0x7f08025a
			public static int zm = 2131231322;
			
			// aapt resource value: 0x7f08025b
			public static int zw = 2131231323;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
	}
}
#pragma warning restore 1591
