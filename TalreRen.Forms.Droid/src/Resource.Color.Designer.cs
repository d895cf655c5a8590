#pragma warning disable 1591

namespace TalreRen.Forms.Droid {
    public partial class Resource {
        public partial class Color {
            // aapt resource value: 0x7f060000
            public const int abc_background_cache_hint_selector_material_dark = 2131099648;

            // aapt resource value: 0x7f060001
            public const int abc_background_cache_hint_selector_material_light = 2131099649;

            // aapt resource value: 0x7f060002
            public const int abc_btn_colored_borderless_text_material = 2131099650;

            // aapt resource value: 0x7f060003
            public const int abc_btn_colored_text_material = 2131099651;

            // aapt resource value: 0x7f060004
            public const int abc_color_highlight_material = 2131099652;

            // aapt resource value: 0x7f060005
            public const int abc_decor_view_status_guard = 2131099653;

            // aapt resource value: 0x7f060006
            public const int abc_decor_view_status_guard_light = 2131099654;

            // aapt resource value: 0x7f060007
            public const int abc_hint_foreground_material_dark = 2131099655;

            // aapt resource value: 0x7f060008
            public const int abc_hint_foreground_material_light = 2131099656;

            // aapt resource value: 0x7f060009
            public const int abc_primary_text_disable_only_material_dark = 2131099657;

            // aapt resource value: 0x7f06000a
            public const int abc_primary_text_disable_only_material_light = 2131099658;

            // aapt resource value: 0x7f06000b
            public const int abc_primary_text_material_dark = 2131099659;

            // aapt resource value: 0x7f06000c
            public const int abc_primary_text_material_light = 2131099660;

            // aapt resource value: 0x7f06000d
            public const int abc_search_url_text = 2131099661;

            // aapt resource value: 0x7f06000e
            public const int abc_search_url_text_normal = 2131099662;

            // aapt resource value: 0x7f06000f
            public const int abc_search_url_text_pressed = 2131099663;

            // aapt resource value: 0x7f060010
            public const int abc_search_url_text_selected = 2131099664;

            // aapt resource value: 0x7f060011
            public const int abc_secondary_text_material_dark = 2131099665;

            // aapt resource value: 0x7f060012
            public const int abc_secondary_text_material_light = 2131099666;

            // aapt resource value: 0x7f060013
            public const int abc_tint_btn_checkable = 2131099667;

            // aapt resource value: 0x7f060014
            public const int abc_tint_default = 2131099668;

            // aapt resource value: 0x7f060015
            public const int abc_tint_edittext = 2131099669;

            // aapt resource value: 0x7f060016
            public const int abc_tint_seek_thumb = 2131099670;

            // aapt resource value: 0x7f060017
            public const int abc_tint_spinner = 2131099671;

            // aapt resource value: 0x7f060018
            public const int abc_tint_switch_track = 2131099672;

            // aapt resource value: 0x7f060019
            public const int accent_material_dark = 2131099673;

            // aapt resource value: 0x7f06001a
            public const int accent_material_light = 2131099674;

            // aapt resource value: 0x7f06001b
            public const int androidx_core_ripple_material_light = 2131099675;

            // aapt resource value: 0x7f06001c
            public const int androidx_core_secondary_text_default_material_light = 2131099676;

            // aapt resource value: 0x7f06001d
            public const int background_floating_material_dark = 2131099677;

            // aapt resource value: 0x7f06001e
            public const int background_floating_material_light = 2131099678;

            // aapt resource value: 0x7f06001f
            public const int background_material_dark = 2131099679;

            // aapt resource value: 0x7f060020
            public const int background_material_light = 2131099680;

            // aapt resource value: 0x7f060021
            public const int biometric_error_color = 2131099681;

            // aapt resource value: 0x7f060022
            public const int bright_foreground_disabled_material_dark = 2131099682;

            // aapt resource value: 0x7f060023
            public const int bright_foreground_disabled_material_light = 2131099683;

            // aapt resource value: 0x7f060024
            public const int bright_foreground_inverse_material_dark = 2131099684;

            // aapt resource value: 0x7f060025
            public const int bright_foreground_inverse_material_light = 2131099685;

            // aapt resource value: 0x7f060026
            public const int bright_foreground_material_dark = 2131099686;

            // aapt resource value: 0x7f060027
            public const int bright_foreground_material_light = 2131099687;

            // aapt resource value: 0x7f060028
            public const int browser_actions_bg_grey = 2131099688;

            // aapt resource value: 0x7f060029
            public const int browser_actions_divider_color = 2131099689;

            // aapt resource value: 0x7f06002a
            public const int browser_actions_text_color = 2131099690;

            // aapt resource value: 0x7f06002b
            public const int browser_actions_title_color = 2131099691;

            // aapt resource value: 0x7f06002c
            public const int button_material_dark = 2131099692;

            // aapt resource value: 0x7f06002d
            public const int button_material_light = 2131099693;

            // aapt resource value: 0x7f06002e
            public const int call_notification_answer_color = 2131099694;

            // aapt resource value: 0x7f06002f
            public const int call_notification_decline_color = 2131099695;

            // aapt resource value: 0x7f060030
            public const int cardview_dark_background = 2131099696;

            // aapt resource value: 0x7f060031
            public const int cardview_light_background = 2131099697;

            // aapt resource value: 0x7f060032
            public const int cardview_shadow_end_color = 2131099698;

            // aapt resource value: 0x7f060033
            public const int cardview_shadow_start_color = 2131099699;

            // aapt resource value: 0x7f060034
            public const int colorDarkAccent = 2131099700;

            // aapt resource value: 0x7f060035
            public const int colorDarkOnPrimary = 2131099701;

            // aapt resource value: 0x7f060036
            public const int colorDarkOnSecondary = 2131099702;

            // aapt resource value: 0x7f060037
            public const int colorDarkPrimary = 2131099703;

            // aapt resource value: 0x7f060038
            public const int colorDarkPrimaryDark = 2131099704;

            // aapt resource value: 0x7f060039
            public const int colorDarkSecondary = 2131099705;

            // aapt resource value: 0x7f06003a
            public const int colorDarkSurface = 2131099706;

            // aapt resource value: 0x7f06003b
            public const int colorLightAccent = 2131099707;

            // aapt resource value: 0x7f06003c
            public const int colorLightOnPrimary = 2131099708;

            // aapt resource value: 0x7f06003d
            public const int colorLightOnSecondary = 2131099709;

            // aapt resource value: 0x7f06003e
            public const int colorLightPrimary = 2131099710;

            // aapt resource value: 0x7f06003f
            public const int colorLightPrimaryDark = 2131099711;

            // aapt resource value: 0x7f060040
            public const int colorLightSecondary = 2131099712;

            // aapt resource value: 0x7f060041
            public const int colorLightSurface = 2131099713;

            // aapt resource value: 0x7f060042
            public const int common_google_signin_btn_text_dark = 2131099714;

            // aapt resource value: 0x7f060043
            public const int common_google_signin_btn_text_dark_default = 2131099715;

            // aapt resource value: 0x7f060044
            public const int common_google_signin_btn_text_dark_disabled = 2131099716;

            // aapt resource value: 0x7f060045
            public const int common_google_signin_btn_text_dark_focused = 2131099717;

            // aapt resource value: 0x7f060046
            public const int common_google_signin_btn_text_dark_pressed = 2131099718;

            // aapt resource value: 0x7f060047
            public const int common_google_signin_btn_text_light = 2131099719;

            // aapt resource value: 0x7f060048
            public const int common_google_signin_btn_text_light_default = 2131099720;

            // aapt resource value: 0x7f060049
            public const int common_google_signin_btn_text_light_disabled = 2131099721;

            // aapt resource value: 0x7f06004a
            public const int common_google_signin_btn_text_light_focused = 2131099722;

            // aapt resource value: 0x7f06004b
            public const int common_google_signin_btn_text_light_pressed = 2131099723;

            // aapt resource value: 0x7f06004c
            public const int common_google_signin_btn_tint = 2131099724;

            // aapt resource value: 0x7f06004d
            public const int default_circle_indicator_fill_color = 2131099725;

            // aapt resource value: 0x7f06004e
            public const int default_circle_indicator_page_color = 2131099726;

            // aapt resource value: 0x7f06004f
            public const int default_circle_indicator_stroke_color = 2131099727;

            // aapt resource value: 0x7f060050
            public const int design_bottom_navigation_shadow_color = 2131099728;

            // aapt resource value: 0x7f060051
            public const int design_box_stroke_color = 2131099729;

            // aapt resource value: 0x7f060052
            public const int design_dark_default_color_background = 2131099730;

            // aapt resource value: 0x7f060053
            public const int design_dark_default_color_error = 2131099731;

            // aapt resource value: 0x7f060054
            public const int design_dark_default_color_on_background = 2131099732;

            // aapt resource value: 0x7f060055
            public const int design_dark_default_color_on_error = 2131099733;

            // aapt resource value: 0x7f060056
            public const int design_dark_default_color_on_primary = 2131099734;

            // aapt resource value: 0x7f060057
            public const int design_dark_default_color_on_secondary = 2131099735;

            // aapt resource value: 0x7f060058
            public const int design_dark_default_color_on_surface = 2131099736;

            // aapt resource value: 0x7f060059
            public const int design_dark_default_color_primary = 2131099737;

            // aapt resource value: 0x7f06005a
            public const int design_dark_default_color_primary_dark = 2131099738;

            // aapt resource value: 0x7f06005b
            public const int design_dark_default_color_primary_variant = 2131099739;

            // aapt resource value: 0x7f06005c
            public const int design_dark_default_color_secondary = 2131099740;

            // aapt resource value: 0x7f06005d
            public const int design_dark_default_color_secondary_variant = 2131099741;

            // aapt resource value: 0x7f06005e
            public const int design_dark_default_color_surface = 2131099742;

            // aapt resource value: 0x7f06005f
            public const int design_default_color_background = 2131099743;

            // aapt resource value: 0x7f060060
            public const int design_default_color_error = 2131099744;

            // aapt resource value: 0x7f060061
            public const int design_default_color_on_background = 2131099745;

            // aapt resource value: 0x7f060062
            public const int design_default_color_on_error = 2131099746;

            // aapt resource value: 0x7f060063
            public const int design_default_color_on_primary = 2131099747;

            // aapt resource value: 0x7f060064
            public const int design_default_color_on_secondary = 2131099748;

            // aapt resource value: 0x7f060065
            public const int design_default_color_on_surface = 2131099749;

            // aapt resource value: 0x7f060066
            public const int design_default_color_primary = 2131099750;

            // aapt resource value: 0x7f060067
            public const int design_default_color_primary_dark = 2131099751;

            // aapt resource value: 0x7f060068
            public const int design_default_color_primary_variant = 2131099752;

            // aapt resource value: 0x7f060069
            public const int design_default_color_secondary = 2131099753;

            // aapt resource value: 0x7f06006a
            public const int design_default_color_secondary_variant = 2131099754;

            // aapt resource value: 0x7f06006b
            public const int design_default_color_surface = 2131099755;

            // aapt resource value: 0x7f06006c
            public const int design_error = 2131099756;

            // aapt resource value: 0x7f06006d
            public const int design_fab_shadow_end_color = 2131099757;

            // aapt resource value: 0x7f06006e
            public const int design_fab_shadow_mid_color = 2131099758;

            // aapt resource value: 0x7f06006f
            public const int design_fab_shadow_start_color = 2131099759;

            // aapt resource value: 0x7f060070
            public const int design_fab_stroke_end_inner_color = 2131099760;

            // aapt resource value: 0x7f060071
            public const int design_fab_stroke_end_outer_color = 2131099761;

            // aapt resource value: 0x7f060072
            public const int design_fab_stroke_top_inner_color = 2131099762;

            // aapt resource value: 0x7f060073
            public const int design_fab_stroke_top_outer_color = 2131099763;

            // aapt resource value: 0x7f060074
            public const int design_icon_tint = 2131099764;

            // aapt resource value: 0x7f060075
            public const int design_snackbar_background_color = 2131099765;

            // aapt resource value: 0x7f060076
            public const int dim_foreground_disabled_material_dark = 2131099766;

            // aapt resource value: 0x7f060077
            public const int dim_foreground_disabled_material_light = 2131099767;

            // aapt resource value: 0x7f060078
            public const int dim_foreground_material_dark = 2131099768;

            // aapt resource value: 0x7f060079
            public const int dim_foreground_material_light = 2131099769;

            // aapt resource value: 0x7f06007a
            public const int error_color_material_dark = 2131099770;

            // aapt resource value: 0x7f06007b
            public const int error_color_material_light = 2131099771;

            // aapt resource value: 0x7f06007c
            public const int foreground_material_dark = 2131099772;

            // aapt resource value: 0x7f06007d
            public const int foreground_material_light = 2131099773;

            // aapt resource value: 0x7f06007e
            public const int freshchat_alert_dialog_message = 2131099774;

            // aapt resource value: 0x7f06007f
            public const int freshchat_article_list_divider = 2131099775;

            // aapt resource value: 0x7f060080
            public const int freshchat_attachment_file_name = 2131099776;

            // aapt resource value: 0x7f060081
            public const int freshchat_attachment_file_size = 2131099777;

            // aapt resource value: 0x7f060082
            public const int freshchat_background_light = 2131099778;

            // aapt resource value: 0x7f060083
            public const int freshchat_black = 2131099779;

            // aapt resource value: 0x7f060084
            public const int freshchat_bot_calendar_button_background = 2131099780;

            // aapt resource value: 0x7f060085
            public const int freshchat_bot_calendar_button_divider = 2131099781;

            // aapt resource value: 0x7f060086
            public const int freshchat_bot_calendar_text = 2131099782;

            // aapt resource value: 0x7f060087
            public const int freshchat_bot_faq_label = 2131099783;

            // aapt resource value: 0x7f060088
            public const int freshchat_bot_faq_list_divider = 2131099784;

            // aapt resource value: 0x7f060089
            public const int freshchat_bot_feedback_thanks_message_background = 2131099785;

            // aapt resource value: 0x7f06008a
            public const int freshchat_bot_feedback_thanks_message_style = 2131099786;

            // aapt resource value: 0x7f06008b
            public const int freshchat_bot_time_picker_button_background = 2131099787;

            // aapt resource value: 0x7f06008c
            public const int freshchat_bot_time_picker_button_divider = 2131099788;

            // aapt resource value: 0x7f06008d
            public const int freshchat_bot_time_picker_text = 2131099789;

            // aapt resource value: 0x7f06008e
            public const int freshchat_bottom_sheet_bg_color = 2131099790;

            // aapt resource value: 0x7f06008f
            public const int freshchat_bottomsheet_color = 2131099791;

            // aapt resource value: 0x7f060090
            public const int freshchat_bottomsheet_scroll_divider = 2131099792;

            // aapt resource value: 0x7f060091
            public const int freshchat_bottomsheet_search_text = 2131099793;

            // aapt resource value: 0x7f060092
            public const int freshchat_bottomsheet_search_text_hint = 2131099794;

            // aapt resource value: 0x7f060093
            public const int freshchat_bottomsheet_selected_text = 2131099795;

            // aapt resource value: 0x7f060094
            public const int freshchat_bottomsheet_title_text = 2131099796;

            // aapt resource value: 0x7f060095
            public const int freshchat_button_stroke = 2131099797;

            // aapt resource value: 0x7f060096
            public const int freshchat_calendar_button_outline = 2131099798;

            // aapt resource value: 0x7f060097
            public const int freshchat_calendar_button_outline_text = 2131099799;

            // aapt resource value: 0x7f060098
            public const int freshchat_calendar_button_stroke = 2131099800;

            // aapt resource value: 0x7f060099
            public const int freshchat_calendar_change_slot = 2131099801;

            // aapt resource value: 0x7f06009a
            public const int freshchat_calendar_confirm_slot = 2131099802;

            // aapt resource value: 0x7f06009b
            public const int freshchat_calendar_confirm_timeslot_text = 2131099803;

            // aapt resource value: 0x7f06009c
            public const int freshchat_calendar_day_header_bg = 2131099804;

            // aapt resource value: 0x7f06009d
            public const int freshchat_calendar_day_header_text = 2131099805;

            // aapt resource value: 0x7f06009e
            public const int freshchat_calendar_duration = 2131099806;

            // aapt resource value: 0x7f06009f
            public const int freshchat_calendar_email_hint = 2131099807;

            // aapt resource value: 0x7f0600a0
            public const int freshchat_calendar_email_next_button_bg = 2131099808;

            // aapt resource value: 0x7f0600a1
            public const int freshchat_calendar_email_next_button_text = 2131099809;

            // aapt resource value: 0x7f0600a2
            public const int freshchat_calendar_email_request_desc = 2131099810;

            // aapt resource value: 0x7f0600a3
            public const int freshchat_calendar_email_text = 2131099811;

            // aapt resource value: 0x7f0600a4
            public const int freshchat_calendar_event_card_bg = 2131099812;

            // aapt resource value: 0x7f0600a5
            public const int freshchat_calendar_event_card_text = 2131099813;

            // aapt resource value: 0x7f0600a6
            public const int freshchat_calendar_find_slot_bg = 2131099814;

            // aapt resource value: 0x7f0600a7
            public const int freshchat_calendar_find_slot_text = 2131099815;

            // aapt resource value: 0x7f0600a8
            public const int freshchat_calendar_meeting_banner_color = 2131099816;

            // aapt resource value: 0x7f0600a9
            public const int freshchat_calendar_minor_text_color = 2131099817;

            // aapt resource value: 0x7f0600aa
            public const int freshchat_calendar_next_button_bg_disabled = 2131099818;

            // aapt resource value: 0x7f0600ab
            public const int freshchat_calendar_next_button_bg_enabled = 2131099819;

            // aapt resource value: 0x7f0600ac
            public const int freshchat_calendar_next_button_text = 2131099820;

            // aapt resource value: 0x7f0600ad
            public const int freshchat_calendar_next_button_text_disabled = 2131099821;

            // aapt resource value: 0x7f0600ae
            public const int freshchat_calendar_not_interested_text = 2131099822;

            // aapt resource value: 0x7f0600af
            public const int freshchat_calendar_part_of_day_header = 2131099823;

            // aapt resource value: 0x7f0600b0
            public const int freshchat_calendar_popup_content_bg = 2131099824;

            // aapt resource value: 0x7f0600b1
            public const int freshchat_calendar_popup_titlebar_bg = 2131099825;

            // aapt resource value: 0x7f0600b2
            public const int freshchat_calendar_primary_text_color = 2131099826;

            // aapt resource value: 0x7f0600b3
            public const int freshchat_calendar_secondary_text_color = 2131099827;

            // aapt resource value: 0x7f0600b4
            public const int freshchat_calendar_solid_button_bg_color = 2131099828;

            // aapt resource value: 0x7f0600b5
            public const int freshchat_calendar_solid_button_text_color = 2131099829;

            // aapt resource value: 0x7f0600b6
            public const int freshchat_calendar_state_text = 2131099830;

            // aapt resource value: 0x7f0600b7
            public const int freshchat_calendar_timeslot = 2131099831;

            // aapt resource value: 0x7f0600b8
            public const int freshchat_calendar_timeslot_item_text_selector = 2131099832;

            // aapt resource value: 0x7f0600b9
            public const int freshchat_calendar_timeslot_selected_state_button_solid = 2131099833;

            // aapt resource value: 0x7f0600ba
            public const int freshchat_calendar_title = 2131099834;

            // aapt resource value: 0x7f0600bb
            public const int freshchat_calendar_titlebar_divider = 2131099835;

            // aapt resource value: 0x7f0600bc
            public const int freshchat_carousel_card_bg = 2131099836;

            // aapt resource value: 0x7f0600bd
            public const int freshchat_carousel_card_btn_text = 2131099837;

            // aapt resource value: 0x7f0600be
            public const int freshchat_carousel_card_button_color = 2131099838;

            // aapt resource value: 0x7f0600bf
            public const int freshchat_carousel_card_description_text = 2131099839;

            // aapt resource value: 0x7f0600c0
            public const int freshchat_carousel_card_selected_text = 2131099840;

            // aapt resource value: 0x7f0600c1
            public const int freshchat_carousel_card_sub_title_text = 2131099841;

            // aapt resource value: 0x7f0600c2
            public const int freshchat_carousel_card_title_text = 2131099842;

            // aapt resource value: 0x7f0600c3
            public const int freshchat_carousel_card_view_btn_text_color = 2131099843;

            // aapt resource value: 0x7f0600c4
            public const int freshchat_carousel_placeholder_background = 2131099844;

            // aapt resource value: 0x7f0600c5
            public const int freshchat_carousel_spinner = 2131099845;

            // aapt resource value: 0x7f0600c6
            public const int freshchat_carousel_view_button_color = 2131099846;

            // aapt resource value: 0x7f0600c7
            public const int freshchat_category_alt_text_bg = 2131099847;

            // aapt resource value: 0x7f0600c8
            public const int freshchat_category_normal = 2131099848;

            // aapt resource value: 0x7f0600c9
            public const int freshchat_category_selected = 2131099849;

            // aapt resource value: 0x7f0600ca
            public const int freshchat_channel_alt_text_bg = 2131099850;

            // aapt resource value: 0x7f0600cb
            public const int freshchat_channel_unread_count_bg = 2131099851;

            // aapt resource value: 0x7f0600cc
            public const int freshchat_chat_resolution_prompt_divider = 2131099852;

            // aapt resource value: 0x7f0600cd
            public const int freshchat_checkbox_color = 2131099853;

            // aapt resource value: 0x7f0600ce
            public const int freshchat_chip_selected_background = 2131099854;

            // aapt resource value: 0x7f0600cf
            public const int freshchat_chip_selected_outline = 2131099855;

            // aapt resource value: 0x7f0600d0
            public const int freshchat_contact_us_btn_bg_normal = 2131099856;

            // aapt resource value: 0x7f0600d1
            public const int freshchat_contact_us_btn_bg_pressed = 2131099857;

            // aapt resource value: 0x7f0600d2
            public const int freshchat_country_code_input_divider = 2131099858;

            // aapt resource value: 0x7f0600d3
            public const int freshchat_country_code_text = 2131099859;

            // aapt resource value: 0x7f0600d4
            public const int freshchat_country_code_text_color = 2131099860;

            // aapt resource value: 0x7f0600d5
            public const int freshchat_country_name_text = 2131099861;

            // aapt resource value: 0x7f0600d6
            public const int freshchat_date_picker_accent_color = 2131099862;

            // aapt resource value: 0x7f0600d7
            public const int freshchat_drop_down_border_color = 2131099863;

            // aapt resource value: 0x7f0600d8
            public const int freshchat_drop_down_hint_text_color = 2131099864;

            // aapt resource value: 0x7f0600d9
            public const int freshchat_faq_error_subtitle_text = 2131099865;

            // aapt resource value: 0x7f0600da
            public const int freshchat_faq_error_title_text = 2131099866;

            // aapt resource value: 0x7f0600db
            public const int freshchat_faq_pagination_error_with_retry_text = 2131099867;

            // aapt resource value: 0x7f0600dc
            public const int freshchat_faq_progress_color = 2131099868;

            // aapt resource value: 0x7f0600dd
            public const int freshchat_grey = 2131099869;

            // aapt resource value: 0x7f0600de
            public const int freshchat_grey_darkest = 2131099870;

            // aapt resource value: 0x7f0600df
            public const int freshchat_grey_light = 2131099871;

            // aapt resource value: 0x7f0600e0
            public const int freshchat_highlighted_country_code = 2131099872;

            // aapt resource value: 0x7f0600e1
            public const int freshchat_invalid_input_alert = 2131099873;

            // aapt resource value: 0x7f0600e2
            public const int freshchat_invalid_input_alert_divider = 2131099874;

            // aapt resource value: 0x7f0600e3
            public const int freshchat_invalid_input_alert_text = 2131099875;

            // aapt resource value: 0x7f0600e4
            public const int freshchat_load_messages_banner_color = 2131099876;

            // aapt resource value: 0x7f0600e5
            public const int freshchat_load_messages_indicator_text_color = 2131099877;

            // aapt resource value: 0x7f0600e6
            public const int freshchat_message_file_bg_solid = 2131099878;

            // aapt resource value: 0x7f0600e7
            public const int freshchat_message_file_bg_stroke = 2131099879;

            // aapt resource value: 0x7f0600e8
            public const int freshchat_message_list_divider = 2131099880;

            // aapt resource value: 0x7f0600e9
            public const int freshchat_message_list_item_bg = 2131099881;

            // aapt resource value: 0x7f0600ea
            public const int freshchat_message_list_reply_view_divider = 2131099882;

            // aapt resource value: 0x7f0600eb
            public const int freshchat_message_list_reply_with_attachment_divider_color = 2131099883;

            // aapt resource value: 0x7f0600ec
            public const int freshchat_message_reply_hint_text = 2131099884;

            // aapt resource value: 0x7f0600ed
            public const int freshchat_message_reply_text = 2131099885;

            // aapt resource value: 0x7f0600ee
            public const int freshchat_message_reply_view_bg = 2131099886;

            // aapt resource value: 0x7f0600ef
            public const int freshchat_message_reply_with_attachment_text = 2131099887;

            // aapt resource value: 0x7f0600f0
            public const int freshchat_message_time_color = 2131099888;

            // aapt resource value: 0x7f0600f1
            public const int freshchat_message_unknown_bg_solid = 2131099889;

            // aapt resource value: 0x7f0600f2
            public const int freshchat_message_unknown_bg_stoke = 2131099890;

            // aapt resource value: 0x7f0600f3
            public const int freshchat_new_messages_button_stroke = 2131099891;

            // aapt resource value: 0x7f0600f4
            public const int freshchat_new_messages_count_text = 2131099892;

            // aapt resource value: 0x7f0600f5
            public const int freshchat_new_messages_divider = 2131099893;

            // aapt resource value: 0x7f0600f6
            public const int freshchat_no_search_results_text = 2131099894;

            // aapt resource value: 0x7f0600f7
            public const int freshchat_notification_accent_color = 2131099895;

            // aapt resource value: 0x7f0600f8
            public const int freshchat_opinion_selected_background = 2131099896;

            // aapt resource value: 0x7f0600f9
            public const int freshchat_opinion_selected_text = 2131099897;

            // aapt resource value: 0x7f0600fa
            public const int freshchat_opinion_un_selected_text = 2131099898;

            // aapt resource value: 0x7f0600fb
            public const int freshchat_original_message_bar = 2131099899;

            // aapt resource value: 0x7f0600fc
            public const int freshchat_primary_text_color = 2131099900;

            // aapt resource value: 0x7f0600fd
            public const int freshchat_primary_text_color_six_percent_opacity = 2131099901;

            // aapt resource value: 0x7f0600fe
            public const int freshchat_quick_action_button_divider = 2131099902;

            // aapt resource value: 0x7f0600ff
            public const int freshchat_quick_actions_button_background = 2131099903;

            // aapt resource value: 0x7f060100
            public const int freshchat_quick_actions_button_border = 2131099904;

            // aapt resource value: 0x7f060101
            public const int freshchat_quick_actions_button_layout_background = 2131099905;

            // aapt resource value: 0x7f060102
            public const int freshchat_quick_actions_button_touch = 2131099906;

            // aapt resource value: 0x7f060103
            public const int freshchat_quick_actions_menu_popup = 2131099907;

            // aapt resource value: 0x7f060104
            public const int freshchat_quick_actions_slash_command_popup = 2131099908;

            // aapt resource value: 0x7f060105
            public const int freshchat_quick_reply_chip_bg = 2131099909;

            // aapt resource value: 0x7f060106
            public const int freshchat_quick_reply_chip_outline = 2131099910;

            // aapt resource value: 0x7f060107
            public const int freshchat_quick_reply_count_tracker_bg = 2131099911;

            // aapt resource value: 0x7f060108
            public const int freshchat_quick_reply_more_button = 2131099912;

            // aapt resource value: 0x7f060109
            public const int freshchat_rating_bar_selected = 2131099913;

            // aapt resource value: 0x7f06010a
            public const int freshchat_rating_rate_us_label = 2131099914;

            // aapt resource value: 0x7f06010b
            public const int freshchat_rating_selected_label = 2131099915;

            // aapt resource value: 0x7f06010c
            public const int freshchat_resend_otp_background = 2131099916;

            // aapt resource value: 0x7f06010d
            public const int freshchat_resend_otp_background_onpressed = 2131099917;

            // aapt resource value: 0x7f06010e
            public const int freshchat_resend_otp_divider = 2131099918;

            // aapt resource value: 0x7f06010f
            public const int freshchat_resend_otp_text_color = 2131099919;

            // aapt resource value: 0x7f060110
            public const int freshchat_resend_otp_text_disabled = 2131099920;

            // aapt resource value: 0x7f060111
            public const int freshchat_resend_otp_text_enabled = 2131099921;

            // aapt resource value: 0x7f060112
            public const int freshchat_seekbar_bg_center = 2131099922;

            // aapt resource value: 0x7f060113
            public const int freshchat_seekbar_bg_end = 2131099923;

            // aapt resource value: 0x7f060114
            public const int freshchat_seekbar_bg_start = 2131099924;

            // aapt resource value: 0x7f060115
            public const int freshchat_seekbar_progress_center = 2131099925;

            // aapt resource value: 0x7f060116
            public const int freshchat_seekbar_progress_end = 2131099926;

            // aapt resource value: 0x7f060117
            public const int freshchat_seekbar_progress_start = 2131099927;

            // aapt resource value: 0x7f060118
            public const int freshchat_seekbar_sec_progress_center = 2131099928;

            // aapt resource value: 0x7f060119
            public const int freshchat_seekbar_sec_progress_end = 2131099929;

            // aapt resource value: 0x7f06011a
            public const int freshchat_seekbar_sec_progress_start = 2131099930;

            // aapt resource value: 0x7f06011b
            public const int freshchat_selected_country_code = 2131099931;

            // aapt resource value: 0x7f06011c
            public const int freshchat_selected_country_code_in_bottomsheet = 2131099932;

            // aapt resource value: 0x7f06011d
            public const int freshchat_selected_country_code_text = 2131099933;

            // aapt resource value: 0x7f06011e
            public const int freshchat_send_button_background_color = 2131099934;

            // aapt resource value: 0x7f06011f
            public const int freshchat_send_button_text = 2131099935;

            // aapt resource value: 0x7f060120
            public const int freshchat_text_color = 2131099936;

            // aapt resource value: 0x7f060121
            public const int freshchat_text_color_link = 2131099937;

            // aapt resource value: 0x7f060122
            public const int freshchat_time_picker_accent_color = 2131099938;

            // aapt resource value: 0x7f060123
            public const int freshchat_translation_toggle_button_bg = 2131099939;

            // aapt resource value: 0x7f060124
            public const int freshchat_visualizer_bg_center = 2131099940;

            // aapt resource value: 0x7f060125
            public const int freshchat_visualizer_bg_end = 2131099941;

            // aapt resource value: 0x7f060126
            public const int freshchat_visualizer_bg_start = 2131099942;

            // aapt resource value: 0x7f060127
            public const int freshchat_visualizer_progress_center = 2131099943;

            // aapt resource value: 0x7f060128
            public const int freshchat_visualizer_progress_end = 2131099944;

            // aapt resource value: 0x7f060129
            public const int freshchat_visualizer_progress_start = 2131099945;

            // aapt resource value: 0x7f06012a
            public const int freshchat_visualizer_sec_progress_center = 2131099946;

            // aapt resource value: 0x7f06012b
            public const int freshchat_visualizer_sec_progress_end = 2131099947;

            // aapt resource value: 0x7f06012c
            public const int freshchat_visualizer_sec_progress_start = 2131099948;

            // aapt resource value: 0x7f06012d
            public const int freshchat_voting_view_bg = 2131099949;

            // aapt resource value: 0x7f06012e
            public const int freshchat_voting_view_divider = 2131099950;

            // aapt resource value: 0x7f06012f
            public const int freshchat_white = 2131099951;

            // aapt resource value: 0x7f060130
            public const int highlighted_text_material_dark = 2131099952;

            // aapt resource value: 0x7f060131
            public const int highlighted_text_material_light = 2131099953;

            // aapt resource value: 0x7f060132
            public const int m3_appbar_overlay_color = 2131099954;

            // aapt resource value: 0x7f060133
            public const int m3_assist_chip_icon_tint_color = 2131099955;

            // aapt resource value: 0x7f060134
            public const int m3_assist_chip_stroke_color = 2131099956;

            // aapt resource value: 0x7f060135
            public const int m3_bottom_sheet_drag_handle_color = 2131099957;

            // aapt resource value: 0x7f060136
            public const int m3_button_background_color_selector = 2131099958;

            // aapt resource value: 0x7f060137
            public const int m3_button_foreground_color_selector = 2131099959;

            // aapt resource value: 0x7f060138
            public const int m3_button_outline_color_selector = 2131099960;

            // aapt resource value: 0x7f060139
            public const int m3_button_ripple_color = 2131099961;

            // aapt resource value: 0x7f06013a
            public const int m3_button_ripple_color_selector = 2131099962;

            // aapt resource value: 0x7f06013b
            public const int m3_calendar_item_disabled_text = 2131099963;

            // aapt resource value: 0x7f06013c
            public const int m3_calendar_item_stroke_color = 2131099964;

            // aapt resource value: 0x7f06013d
            public const int m3_card_foreground_color = 2131099965;

            // aapt resource value: 0x7f06013e
            public const int m3_card_ripple_color = 2131099966;

            // aapt resource value: 0x7f06013f
            public const int m3_card_stroke_color = 2131099967;

            // aapt resource value: 0x7f060140
            public const int m3_checkbox_button_icon_tint = 2131099968;

            // aapt resource value: 0x7f060141
            public const int m3_checkbox_button_tint = 2131099969;

            // aapt resource value: 0x7f060142
            public const int m3_chip_assist_text_color = 2131099970;

            // aapt resource value: 0x7f060143
            public const int m3_chip_background_color = 2131099971;

            // aapt resource value: 0x7f060144
            public const int m3_chip_ripple_color = 2131099972;

            // aapt resource value: 0x7f060145
            public const int m3_chip_stroke_color = 2131099973;

            // aapt resource value: 0x7f060146
            public const int m3_chip_text_color = 2131099974;

            // aapt resource value: 0x7f060147
            public const int m3_dark_default_color_primary_text = 2131099975;

            // aapt resource value: 0x7f060148
            public const int m3_dark_default_color_secondary_text = 2131099976;

            // aapt resource value: 0x7f060149
            public const int m3_dark_highlighted_text = 2131099977;

            // aapt resource value: 0x7f06014a
            public const int m3_dark_hint_foreground = 2131099978;

            // aapt resource value: 0x7f06014b
            public const int m3_dark_primary_text_disable_only = 2131099979;

            // aapt resource value: 0x7f06014c
            public const int m3_default_color_primary_text = 2131099980;

            // aapt resource value: 0x7f06014d
            public const int m3_default_color_secondary_text = 2131099981;

            // aapt resource value: 0x7f06014e
            public const int m3_dynamic_dark_default_color_primary_text = 2131099982;

            // aapt resource value: 0x7f06014f
            public const int m3_dynamic_dark_default_color_secondary_text = 2131099983;

            // aapt resource value: 0x7f060150
            public const int m3_dynamic_dark_highlighted_text = 2131099984;

            // aapt resource value: 0x7f060151
            public const int m3_dynamic_dark_hint_foreground = 2131099985;

            // aapt resource value: 0x7f060152
            public const int m3_dynamic_dark_primary_text_disable_only = 2131099986;

            // aapt resource value: 0x7f060153
            public const int m3_dynamic_default_color_primary_text = 2131099987;

            // aapt resource value: 0x7f060154
            public const int m3_dynamic_default_color_secondary_text = 2131099988;

            // aapt resource value: 0x7f060155
            public const int m3_dynamic_highlighted_text = 2131099989;

            // aapt resource value: 0x7f060156
            public const int m3_dynamic_hint_foreground = 2131099990;

            // aapt resource value: 0x7f060157
            public const int m3_dynamic_primary_text_disable_only = 2131099991;

            // aapt resource value: 0x7f060158
            public const int m3_efab_ripple_color_selector = 2131099992;

            // aapt resource value: 0x7f060159
            public const int m3_elevated_chip_background_color = 2131099993;

            // aapt resource value: 0x7f06015a
            public const int m3_fab_efab_background_color_selector = 2131099994;

            // aapt resource value: 0x7f06015b
            public const int m3_fab_efab_foreground_color_selector = 2131099995;

            // aapt resource value: 0x7f06015c
            public const int m3_fab_ripple_color_selector = 2131099996;

            // aapt resource value: 0x7f06015d
            public const int m3_filled_icon_button_container_color_selector = 2131099997;

            // aapt resource value: 0x7f06015e
            public const int m3_highlighted_text = 2131099998;

            // aapt resource value: 0x7f06015f
            public const int m3_hint_foreground = 2131099999;

            // aapt resource value: 0x7f060160
            public const int m3_icon_button_icon_color_selector = 2131100000;

            // aapt resource value: 0x7f060161
            public const int m3_navigation_bar_item_with_indicator_icon_tint = 2131100001;

            // aapt resource value: 0x7f060162
            public const int m3_navigation_bar_item_with_indicator_label_tint = 2131100002;

            // aapt resource value: 0x7f060163
            public const int m3_navigation_bar_ripple_color_selector = 2131100003;

            // aapt resource value: 0x7f060164
            public const int m3_navigation_item_background_color = 2131100004;

            // aapt resource value: 0x7f060165
            public const int m3_navigation_item_icon_tint = 2131100005;

            // aapt resource value: 0x7f060166
            public const int m3_navigation_item_ripple_color = 2131100006;

            // aapt resource value: 0x7f060167
            public const int m3_navigation_item_text_color = 2131100007;

            // aapt resource value: 0x7f060168
            public const int m3_navigation_rail_item_with_indicator_icon_tint = 2131100008;

            // aapt resource value: 0x7f060169
            public const int m3_navigation_rail_item_with_indicator_label_tint = 2131100009;

            // aapt resource value: 0x7f06016a
            public const int m3_navigation_rail_ripple_color_selector = 2131100010;

            // aapt resource value: 0x7f06016b
            public const int m3_popupmenu_overlay_color = 2131100011;

            // aapt resource value: 0x7f06016c
            public const int m3_primary_text_disable_only = 2131100012;

            // aapt resource value: 0x7f06016d
            public const int m3_radiobutton_button_tint = 2131100013;

            // aapt resource value: 0x7f06016e
            public const int m3_radiobutton_ripple_tint = 2131100014;

            // aapt resource value: 0x7f06016f
            public const int m3_ref_palette_black = 2131100015;

            // aapt resource value: 0x7f060170
            public const int m3_ref_palette_dynamic_neutral0 = 2131100016;

            // aapt resource value: 0x7f060171
            public const int m3_ref_palette_dynamic_neutral10 = 2131100017;

            // aapt resource value: 0x7f060172
            public const int m3_ref_palette_dynamic_neutral100 = 2131100018;

            // aapt resource value: 0x7f060173
            public const int m3_ref_palette_dynamic_neutral12 = 2131100019;

            // aapt resource value: 0x7f060174
            public const int m3_ref_palette_dynamic_neutral17 = 2131100020;

            // aapt resource value: 0x7f060175
            public const int m3_ref_palette_dynamic_neutral20 = 2131100021;

            // aapt resource value: 0x7f060176
            public const int m3_ref_palette_dynamic_neutral22 = 2131100022;

            // aapt resource value: 0x7f060177
            public const int m3_ref_palette_dynamic_neutral24 = 2131100023;

            // aapt resource value: 0x7f060178
            public const int m3_ref_palette_dynamic_neutral30 = 2131100024;

            // aapt resource value: 0x7f060179
            public const int m3_ref_palette_dynamic_neutral4 = 2131100025;

            // aapt resource value: 0x7f06017a
            public const int m3_ref_palette_dynamic_neutral40 = 2131100026;

            // aapt resource value: 0x7f06017b
            public const int m3_ref_palette_dynamic_neutral50 = 2131100027;

            // aapt resource value: 0x7f06017c
            public const int m3_ref_palette_dynamic_neutral6 = 2131100028;

            // aapt resource value: 0x7f06017d
            public const int m3_ref_palette_dynamic_neutral60 = 2131100029;

            // aapt resource value: 0x7f06017e
            public const int m3_ref_palette_dynamic_neutral70 = 2131100030;

            // aapt resource value: 0x7f06017f
            public const int m3_ref_palette_dynamic_neutral80 = 2131100031;

            // aapt resource value: 0x7f060180
            public const int m3_ref_palette_dynamic_neutral87 = 2131100032;

            // aapt resource value: 0x7f060181
            public const int m3_ref_palette_dynamic_neutral90 = 2131100033;

            // aapt resource value: 0x7f060182
            public const int m3_ref_palette_dynamic_neutral92 = 2131100034;

            // aapt resource value: 0x7f060183
            public const int m3_ref_palette_dynamic_neutral94 = 2131100035;

            // aapt resource value: 0x7f060184
            public const int m3_ref_palette_dynamic_neutral95 = 2131100036;

            // aapt resource value: 0x7f060185
            public const int m3_ref_palette_dynamic_neutral96 = 2131100037;

            // aapt resource value: 0x7f060186
            public const int m3_ref_palette_dynamic_neutral98 = 2131100038;

            // aapt resource value: 0x7f060187
            public const int m3_ref_palette_dynamic_neutral99 = 2131100039;

            // aapt resource value: 0x7f060188
            public const int m3_ref_palette_dynamic_neutral_variant0 = 2131100040;

            // aapt resource value: 0x7f060189
            public const int m3_ref_palette_dynamic_neutral_variant10 = 2131100041;

            // aapt resource value: 0x7f06018a
            public const int m3_ref_palette_dynamic_neutral_variant100 = 2131100042;

            // aapt resource value: 0x7f06018b
            public const int m3_ref_palette_dynamic_neutral_variant20 = 2131100043;

            // aapt resource value: 0x7f06018c
            public const int m3_ref_palette_dynamic_neutral_variant30 = 2131100044;

            // aapt resource value: 0x7f06018d
            public const int m3_ref_palette_dynamic_neutral_variant40 = 2131100045;

            // aapt resource value: 0x7f06018e
            public const int m3_ref_palette_dynamic_neutral_variant50 = 2131100046;

            // aapt resource value: 0x7f06018f
            public const int m3_ref_palette_dynamic_neutral_variant60 = 2131100047;

            // aapt resource value: 0x7f060190
            public const int m3_ref_palette_dynamic_neutral_variant70 = 2131100048;

            // aapt resource value: 0x7f060191
            public const int m3_ref_palette_dynamic_neutral_variant80 = 2131100049;

            // aapt resource value: 0x7f060192
            public const int m3_ref_palette_dynamic_neutral_variant90 = 2131100050;

            // aapt resource value: 0x7f060193
            public const int m3_ref_palette_dynamic_neutral_variant95 = 2131100051;

            // aapt resource value: 0x7f060194
            public const int m3_ref_palette_dynamic_neutral_variant99 = 2131100052;

            // aapt resource value: 0x7f060195
            public const int m3_ref_palette_dynamic_primary0 = 2131100053;

            // aapt resource value: 0x7f060196
            public const int m3_ref_palette_dynamic_primary10 = 2131100054;

            // aapt resource value: 0x7f060197
            public const int m3_ref_palette_dynamic_primary100 = 2131100055;

            // aapt resource value: 0x7f060198
            public const int m3_ref_palette_dynamic_primary20 = 2131100056;

            // aapt resource value: 0x7f060199
            public const int m3_ref_palette_dynamic_primary30 = 2131100057;

            // aapt resource value: 0x7f06019a
            public const int m3_ref_palette_dynamic_primary40 = 2131100058;

            // aapt resource value: 0x7f06019b
            public const int m3_ref_palette_dynamic_primary50 = 2131100059;

            // aapt resource value: 0x7f06019c
            public const int m3_ref_palette_dynamic_primary60 = 2131100060;

            // aapt resource value: 0x7f06019d
            public const int m3_ref_palette_dynamic_primary70 = 2131100061;

            // aapt resource value: 0x7f06019e
            public const int m3_ref_palette_dynamic_primary80 = 2131100062;

            // aapt resource value: 0x7f06019f
            public const int m3_ref_palette_dynamic_primary90 = 2131100063;

            // aapt resource value: 0x7f0601a0
            public const int m3_ref_palette_dynamic_primary95 = 2131100064;

            // aapt resource value: 0x7f0601a1
            public const int m3_ref_palette_dynamic_primary99 = 2131100065;

            // aapt resource value: 0x7f0601a2
            public const int m3_ref_palette_dynamic_secondary0 = 2131100066;

            // aapt resource value: 0x7f0601a3
            public const int m3_ref_palette_dynamic_secondary10 = 2131100067;

            // aapt resource value: 0x7f0601a4
            public const int m3_ref_palette_dynamic_secondary100 = 2131100068;

            // aapt resource value: 0x7f0601a5
            public const int m3_ref_palette_dynamic_secondary20 = 2131100069;

            // aapt resource value: 0x7f0601a6
            public const int m3_ref_palette_dynamic_secondary30 = 2131100070;

            // aapt resource value: 0x7f0601a7
            public const int m3_ref_palette_dynamic_secondary40 = 2131100071;

            // aapt resource value: 0x7f0601a8
            public const int m3_ref_palette_dynamic_secondary50 = 2131100072;

            // aapt resource value: 0x7f0601a9
            public const int m3_ref_palette_dynamic_secondary60 = 2131100073;

            // aapt resource value: 0x7f0601aa
            public const int m3_ref_palette_dynamic_secondary70 = 2131100074;

            // aapt resource value: 0x7f0601ab
            public const int m3_ref_palette_dynamic_secondary80 = 2131100075;

            // aapt resource value: 0x7f0601ac
            public const int m3_ref_palette_dynamic_secondary90 = 2131100076;

            // aapt resource value: 0x7f0601ad
            public const int m3_ref_palette_dynamic_secondary95 = 2131100077;

            // aapt resource value: 0x7f0601ae
            public const int m3_ref_palette_dynamic_secondary99 = 2131100078;

            // aapt resource value: 0x7f0601af
            public const int m3_ref_palette_dynamic_tertiary0 = 2131100079;

            // aapt resource value: 0x7f0601b0
            public const int m3_ref_palette_dynamic_tertiary10 = 2131100080;

            // aapt resource value: 0x7f0601b1
            public const int m3_ref_palette_dynamic_tertiary100 = 2131100081;

            // aapt resource value: 0x7f0601b2
            public const int m3_ref_palette_dynamic_tertiary20 = 2131100082;

            // aapt resource value: 0x7f0601b3
            public const int m3_ref_palette_dynamic_tertiary30 = 2131100083;

            // aapt resource value: 0x7f0601b4
            public const int m3_ref_palette_dynamic_tertiary40 = 2131100084;

            // aapt resource value: 0x7f0601b5
            public const int m3_ref_palette_dynamic_tertiary50 = 2131100085;

            // aapt resource value: 0x7f0601b6
            public const int m3_ref_palette_dynamic_tertiary60 = 2131100086;

            // aapt resource value: 0x7f0601b7
            public const int m3_ref_palette_dynamic_tertiary70 = 2131100087;

            // aapt resource value: 0x7f0601b8
            public const int m3_ref_palette_dynamic_tertiary80 = 2131100088;

            // aapt resource value: 0x7f0601b9
            public const int m3_ref_palette_dynamic_tertiary90 = 2131100089;

            // aapt resource value: 0x7f0601ba
            public const int m3_ref_palette_dynamic_tertiary95 = 2131100090;

            // aapt resource value: 0x7f0601bb
            public const int m3_ref_palette_dynamic_tertiary99 = 2131100091;

            // aapt resource value: 0x7f0601bc
            public const int m3_ref_palette_error0 = 2131100092;

            // aapt resource value: 0x7f0601bd
            public const int m3_ref_palette_error10 = 2131100093;

            // aapt resource value: 0x7f0601be
            public const int m3_ref_palette_error100 = 2131100094;

            // aapt resource value: 0x7f0601bf
            public const int m3_ref_palette_error20 = 2131100095;

            // aapt resource value: 0x7f0601c0
            public const int m3_ref_palette_error30 = 2131100096;

            // aapt resource value: 0x7f0601c1
            public const int m3_ref_palette_error40 = 2131100097;

            // aapt resource value: 0x7f0601c2
            public const int m3_ref_palette_error50 = 2131100098;

            // aapt resource value: 0x7f0601c3
            public const int m3_ref_palette_error60 = 2131100099;

            // aapt resource value: 0x7f0601c4
            public const int m3_ref_palette_error70 = 2131100100;

            // aapt resource value: 0x7f0601c5
            public const int m3_ref_palette_error80 = 2131100101;

            // aapt resource value: 0x7f0601c6
            public const int m3_ref_palette_error90 = 2131100102;

            // aapt resource value: 0x7f0601c7
            public const int m3_ref_palette_error95 = 2131100103;

            // aapt resource value: 0x7f0601c8
            public const int m3_ref_palette_error99 = 2131100104;

            // aapt resource value: 0x7f0601c9
            public const int m3_ref_palette_neutral0 = 2131100105;

            // aapt resource value: 0x7f0601ca
            public const int m3_ref_palette_neutral10 = 2131100106;

            // aapt resource value: 0x7f0601cb
            public const int m3_ref_palette_neutral100 = 2131100107;

            // aapt resource value: 0x7f0601cc
            public const int m3_ref_palette_neutral12 = 2131100108;

            // aapt resource value: 0x7f0601cd
            public const int m3_ref_palette_neutral17 = 2131100109;

            // aapt resource value: 0x7f0601ce
            public const int m3_ref_palette_neutral20 = 2131100110;

            // aapt resource value: 0x7f0601cf
            public const int m3_ref_palette_neutral22 = 2131100111;

            // aapt resource value: 0x7f0601d0
            public const int m3_ref_palette_neutral24 = 2131100112;

            // aapt resource value: 0x7f0601d1
            public const int m3_ref_palette_neutral30 = 2131100113;

            // aapt resource value: 0x7f0601d2
            public const int m3_ref_palette_neutral4 = 2131100114;

            // aapt resource value: 0x7f0601d3
            public const int m3_ref_palette_neutral40 = 2131100115;

            // aapt resource value: 0x7f0601d4
            public const int m3_ref_palette_neutral50 = 2131100116;

            // aapt resource value: 0x7f0601d5
            public const int m3_ref_palette_neutral6 = 2131100117;

            // aapt resource value: 0x7f0601d6
            public const int m3_ref_palette_neutral60 = 2131100118;

            // aapt resource value: 0x7f0601d7
            public const int m3_ref_palette_neutral70 = 2131100119;

            // aapt resource value: 0x7f0601d8
            public const int m3_ref_palette_neutral80 = 2131100120;

            // aapt resource value: 0x7f0601d9
            public const int m3_ref_palette_neutral87 = 2131100121;

            // aapt resource value: 0x7f0601da
            public const int m3_ref_palette_neutral90 = 2131100122;

            // aapt resource value: 0x7f0601db
            public const int m3_ref_palette_neutral92 = 2131100123;

            // aapt resource value: 0x7f0601dc
            public const int m3_ref_palette_neutral94 = 2131100124;

            // aapt resource value: 0x7f0601dd
            public const int m3_ref_palette_neutral95 = 2131100125;

            // aapt resource value: 0x7f0601de
            public const int m3_ref_palette_neutral96 = 2131100126;

            // aapt resource value: 0x7f0601df
            public const int m3_ref_palette_neutral98 = 2131100127;

            // aapt resource value: 0x7f0601e0
            public const int m3_ref_palette_neutral99 = 2131100128;

            // aapt resource value: 0x7f0601e1
            public const int m3_ref_palette_neutral_variant0 = 2131100129;

            // aapt resource value: 0x7f0601e2
            public const int m3_ref_palette_neutral_variant10 = 2131100130;

            // aapt resource value: 0x7f0601e3
            public const int m3_ref_palette_neutral_variant100 = 2131100131;

            // aapt resource value: 0x7f0601e4
            public const int m3_ref_palette_neutral_variant20 = 2131100132;

            // aapt resource value: 0x7f0601e5
            public const int m3_ref_palette_neutral_variant30 = 2131100133;

            // aapt resource value: 0x7f0601e6
            public const int m3_ref_palette_neutral_variant40 = 2131100134;

            // aapt resource value: 0x7f0601e7
            public const int m3_ref_palette_neutral_variant50 = 2131100135;

            // aapt resource value: 0x7f0601e8
            public const int m3_ref_palette_neutral_variant60 = 2131100136;

            // aapt resource value: 0x7f0601e9
            public const int m3_ref_palette_neutral_variant70 = 2131100137;

            // aapt resource value: 0x7f0601ea
            public const int m3_ref_palette_neutral_variant80 = 2131100138;

            // aapt resource value: 0x7f0601eb
            public const int m3_ref_palette_neutral_variant90 = 2131100139;

            // aapt resource value: 0x7f0601ec
            public const int m3_ref_palette_neutral_variant95 = 2131100140;

            // aapt resource value: 0x7f0601ed
            public const int m3_ref_palette_neutral_variant99 = 2131100141;

            // aapt resource value: 0x7f0601ee
            public const int m3_ref_palette_primary0 = 2131100142;

            // aapt resource value: 0x7f0601ef
            public const int m3_ref_palette_primary10 = 2131100143;

            // aapt resource value: 0x7f0601f0
            public const int m3_ref_palette_primary100 = 2131100144;

            // aapt resource value: 0x7f0601f1
            public const int m3_ref_palette_primary20 = 2131100145;

            // aapt resource value: 0x7f0601f2
            public const int m3_ref_palette_primary30 = 2131100146;

            // aapt resource value: 0x7f0601f3
            public const int m3_ref_palette_primary40 = 2131100147;

            // aapt resource value: 0x7f0601f4
            public const int m3_ref_palette_primary50 = 2131100148;

            // aapt resource value: 0x7f0601f5
            public const int m3_ref_palette_primary60 = 2131100149;

            // aapt resource value: 0x7f0601f6
            public const int m3_ref_palette_primary70 = 2131100150;

            // aapt resource value: 0x7f0601f7
            public const int m3_ref_palette_primary80 = 2131100151;

            // aapt resource value: 0x7f0601f8
            public const int m3_ref_palette_primary90 = 2131100152;

            // aapt resource value: 0x7f0601f9
            public const int m3_ref_palette_primary95 = 2131100153;

            // aapt resource value: 0x7f0601fa
            public const int m3_ref_palette_primary99 = 2131100154;

            // aapt resource value: 0x7f0601fb
            public const int m3_ref_palette_secondary0 = 2131100155;

            // aapt resource value: 0x7f0601fc
            public const int m3_ref_palette_secondary10 = 2131100156;

            // aapt resource value: 0x7f0601fd
            public const int m3_ref_palette_secondary100 = 2131100157;

            // aapt resource value: 0x7f0601fe
            public const int m3_ref_palette_secondary20 = 2131100158;

            // aapt resource value: 0x7f0601ff
            public const int m3_ref_palette_secondary30 = 2131100159;

            // aapt resource value: 0x7f060200
            public const int m3_ref_palette_secondary40 = 2131100160;

            // aapt resource value: 0x7f060201
            public const int m3_ref_palette_secondary50 = 2131100161;

            // aapt resource value: 0x7f060202
            public const int m3_ref_palette_secondary60 = 2131100162;

            // aapt resource value: 0x7f060203
            public const int m3_ref_palette_secondary70 = 2131100163;

            // aapt resource value: 0x7f060204
            public const int m3_ref_palette_secondary80 = 2131100164;

            // aapt resource value: 0x7f060205
            public const int m3_ref_palette_secondary90 = 2131100165;

            // aapt resource value: 0x7f060206
            public const int m3_ref_palette_secondary95 = 2131100166;

            // aapt resource value: 0x7f060207
            public const int m3_ref_palette_secondary99 = 2131100167;

            // aapt resource value: 0x7f060208
            public const int m3_ref_palette_tertiary0 = 2131100168;

            // aapt resource value: 0x7f060209
            public const int m3_ref_palette_tertiary10 = 2131100169;

            // aapt resource value: 0x7f06020a
            public const int m3_ref_palette_tertiary100 = 2131100170;

            // aapt resource value: 0x7f06020b
            public const int m3_ref_palette_tertiary20 = 2131100171;

            // aapt resource value: 0x7f06020c
            public const int m3_ref_palette_tertiary30 = 2131100172;

            // aapt resource value: 0x7f06020d
            public const int m3_ref_palette_tertiary40 = 2131100173;

            // aapt resource value: 0x7f06020e
            public const int m3_ref_palette_tertiary50 = 2131100174;

            // aapt resource value: 0x7f06020f
            public const int m3_ref_palette_tertiary60 = 2131100175;

            // aapt resource value: 0x7f060210
            public const int m3_ref_palette_tertiary70 = 2131100176;

            // aapt resource value: 0x7f060211
            public const int m3_ref_palette_tertiary80 = 2131100177;

            // aapt resource value: 0x7f060212
            public const int m3_ref_palette_tertiary90 = 2131100178;

            // aapt resource value: 0x7f060213
            public const int m3_ref_palette_tertiary95 = 2131100179;

            // aapt resource value: 0x7f060214
            public const int m3_ref_palette_tertiary99 = 2131100180;

            // aapt resource value: 0x7f060215
            public const int m3_ref_palette_white = 2131100181;

            // aapt resource value: 0x7f060216
            public const int m3_selection_control_ripple_color_selector = 2131100182;

            // aapt resource value: 0x7f060217
            public const int m3_simple_item_ripple_color = 2131100183;

            // aapt resource value: 0x7f060218
            public const int m3_slider_active_track_color = 2131100184;

            // aapt resource value: 0x7f060219
            public const int m3_slider_halo_color = 2131100185;

            // aapt resource value: 0x7f06021a
            public const int m3_slider_inactive_track_color = 2131100186;

            // aapt resource value: 0x7f06021b
            public const int m3_slider_thumb_color = 2131100187;

            // aapt resource value: 0x7f06021c
            public const int m3_switch_thumb_tint = 2131100188;

            // aapt resource value: 0x7f06021d
            public const int m3_switch_track_tint = 2131100189;

            // aapt resource value: 0x7f06021e
            public const int m3_sys_color_dark_background = 2131100190;

            // aapt resource value: 0x7f06021f
            public const int m3_sys_color_dark_error = 2131100191;

            // aapt resource value: 0x7f060220
            public const int m3_sys_color_dark_error_container = 2131100192;

            // aapt resource value: 0x7f060221
            public const int m3_sys_color_dark_inverse_on_surface = 2131100193;

            // aapt resource value: 0x7f060222
            public const int m3_sys_color_dark_inverse_primary = 2131100194;

            // aapt resource value: 0x7f060223
            public const int m3_sys_color_dark_inverse_surface = 2131100195;

            // aapt resource value: 0x7f060224
            public const int m3_sys_color_dark_on_background = 2131100196;

            // aapt resource value: 0x7f060225
            public const int m3_sys_color_dark_on_error = 2131100197;

            // aapt resource value: 0x7f060226
            public const int m3_sys_color_dark_on_error_container = 2131100198;

            // aapt resource value: 0x7f060227
            public const int m3_sys_color_dark_on_primary = 2131100199;

            // aapt resource value: 0x7f060228
            public const int m3_sys_color_dark_on_primary_container = 2131100200;

            // aapt resource value: 0x7f060229
            public const int m3_sys_color_dark_on_secondary = 2131100201;

            // aapt resource value: 0x7f06022a
            public const int m3_sys_color_dark_on_secondary_container = 2131100202;

            // aapt resource value: 0x7f06022b
            public const int m3_sys_color_dark_on_surface = 2131100203;

            // aapt resource value: 0x7f06022c
            public const int m3_sys_color_dark_on_surface_variant = 2131100204;

            // aapt resource value: 0x7f06022d
            public const int m3_sys_color_dark_on_tertiary = 2131100205;

            // aapt resource value: 0x7f06022e
            public const int m3_sys_color_dark_on_tertiary_container = 2131100206;

            // aapt resource value: 0x7f06022f
            public const int m3_sys_color_dark_outline = 2131100207;

            // aapt resource value: 0x7f060230
            public const int m3_sys_color_dark_outline_variant = 2131100208;

            // aapt resource value: 0x7f060231
            public const int m3_sys_color_dark_primary = 2131100209;

            // aapt resource value: 0x7f060232
            public const int m3_sys_color_dark_primary_container = 2131100210;

            // aapt resource value: 0x7f060233
            public const int m3_sys_color_dark_secondary = 2131100211;

            // aapt resource value: 0x7f060234
            public const int m3_sys_color_dark_secondary_container = 2131100212;

            // aapt resource value: 0x7f060235
            public const int m3_sys_color_dark_surface = 2131100213;

            // aapt resource value: 0x7f060236
            public const int m3_sys_color_dark_surface_bright = 2131100214;

            // aapt resource value: 0x7f060237
            public const int m3_sys_color_dark_surface_container = 2131100215;

            // aapt resource value: 0x7f060238
            public const int m3_sys_color_dark_surface_container_high = 2131100216;

            // aapt resource value: 0x7f060239
            public const int m3_sys_color_dark_surface_container_highest = 2131100217;

            // aapt resource value: 0x7f06023a
            public const int m3_sys_color_dark_surface_container_low = 2131100218;

            // aapt resource value: 0x7f06023b
            public const int m3_sys_color_dark_surface_container_lowest = 2131100219;

            // aapt resource value: 0x7f06023c
            public const int m3_sys_color_dark_surface_dim = 2131100220;

            // aapt resource value: 0x7f06023d
            public const int m3_sys_color_dark_surface_variant = 2131100221;

            // aapt resource value: 0x7f06023e
            public const int m3_sys_color_dark_tertiary = 2131100222;

            // aapt resource value: 0x7f06023f
            public const int m3_sys_color_dark_tertiary_container = 2131100223;

            // aapt resource value: 0x7f060240
            public const int m3_sys_color_dynamic_dark_background = 2131100224;

            // aapt resource value: 0x7f060241
            public const int m3_sys_color_dynamic_dark_inverse_on_surface = 2131100225;

            // aapt resource value: 0x7f060242
            public const int m3_sys_color_dynamic_dark_inverse_primary = 2131100226;

            // aapt resource value: 0x7f060243
            public const int m3_sys_color_dynamic_dark_inverse_surface = 2131100227;

            // aapt resource value: 0x7f060244
            public const int m3_sys_color_dynamic_dark_on_background = 2131100228;

            // aapt resource value: 0x7f060245
            public const int m3_sys_color_dynamic_dark_on_primary = 2131100229;

            // aapt resource value: 0x7f060246
            public const int m3_sys_color_dynamic_dark_on_primary_container = 2131100230;

            // aapt resource value: 0x7f060247
            public const int m3_sys_color_dynamic_dark_on_secondary = 2131100231;

            // aapt resource value: 0x7f060248
            public const int m3_sys_color_dynamic_dark_on_secondary_container = 2131100232;

            // aapt resource value: 0x7f060249
            public const int m3_sys_color_dynamic_dark_on_surface = 2131100233;

            // aapt resource value: 0x7f06024a
            public const int m3_sys_color_dynamic_dark_on_surface_variant = 2131100234;

            // aapt resource value: 0x7f06024b
            public const int m3_sys_color_dynamic_dark_on_tertiary = 2131100235;

            // aapt resource value: 0x7f06024c
            public const int m3_sys_color_dynamic_dark_on_tertiary_container = 2131100236;

            // aapt resource value: 0x7f06024d
            public const int m3_sys_color_dynamic_dark_outline = 2131100237;

            // aapt resource value: 0x7f06024e
            public const int m3_sys_color_dynamic_dark_outline_variant = 2131100238;

            // aapt resource value: 0x7f06024f
            public const int m3_sys_color_dynamic_dark_primary = 2131100239;

            // aapt resource value: 0x7f060250
            public const int m3_sys_color_dynamic_dark_primary_container = 2131100240;

            // aapt resource value: 0x7f060251
            public const int m3_sys_color_dynamic_dark_secondary = 2131100241;

            // aapt resource value: 0x7f060252
            public const int m3_sys_color_dynamic_dark_secondary_container = 2131100242;

            // aapt resource value: 0x7f060253
            public const int m3_sys_color_dynamic_dark_surface = 2131100243;

            // aapt resource value: 0x7f060254
            public const int m3_sys_color_dynamic_dark_surface_bright = 2131100244;

            // aapt resource value: 0x7f060255
            public const int m3_sys_color_dynamic_dark_surface_container = 2131100245;

            // aapt resource value: 0x7f060256
            public const int m3_sys_color_dynamic_dark_surface_container_high = 2131100246;

            // aapt resource value: 0x7f060257
            public const int m3_sys_color_dynamic_dark_surface_container_highest = 2131100247;

            // aapt resource value: 0x7f060258
            public const int m3_sys_color_dynamic_dark_surface_container_low = 2131100248;

            // aapt resource value: 0x7f060259
            public const int m3_sys_color_dynamic_dark_surface_container_lowest = 2131100249;

            // aapt resource value: 0x7f06025a
            public const int m3_sys_color_dynamic_dark_surface_dim = 2131100250;

            // aapt resource value: 0x7f06025b
            public const int m3_sys_color_dynamic_dark_surface_variant = 2131100251;

            // aapt resource value: 0x7f06025c
            public const int m3_sys_color_dynamic_dark_tertiary = 2131100252;

            // aapt resource value: 0x7f06025d
            public const int m3_sys_color_dynamic_dark_tertiary_container = 2131100253;

            // aapt resource value: 0x7f06025e
            public const int m3_sys_color_dynamic_light_background = 2131100254;

            // aapt resource value: 0x7f06025f
            public const int m3_sys_color_dynamic_light_inverse_on_surface = 2131100255;

            // aapt resource value: 0x7f060260
            public const int m3_sys_color_dynamic_light_inverse_primary = 2131100256;

            // aapt resource value: 0x7f060261
            public const int m3_sys_color_dynamic_light_inverse_surface = 2131100257;

            // aapt resource value: 0x7f060262
            public const int m3_sys_color_dynamic_light_on_background = 2131100258;

            // aapt resource value: 0x7f060263
            public const int m3_sys_color_dynamic_light_on_primary = 2131100259;

            // aapt resource value: 0x7f060264
            public const int m3_sys_color_dynamic_light_on_primary_container = 2131100260;

            // aapt resource value: 0x7f060265
            public const int m3_sys_color_dynamic_light_on_secondary = 2131100261;

            // aapt resource value: 0x7f060266
            public const int m3_sys_color_dynamic_light_on_secondary_container = 2131100262;

            // aapt resource value: 0x7f060267
            public const int m3_sys_color_dynamic_light_on_surface = 2131100263;

            // aapt resource value: 0x7f060268
            public const int m3_sys_color_dynamic_light_on_surface_variant = 2131100264;

            // aapt resource value: 0x7f060269
            public const int m3_sys_color_dynamic_light_on_tertiary = 2131100265;

            // aapt resource value: 0x7f06026a
            public const int m3_sys_color_dynamic_light_on_tertiary_container = 2131100266;

            // aapt resource value: 0x7f06026b
            public const int m3_sys_color_dynamic_light_outline = 2131100267;

            // aapt resource value: 0x7f06026c
            public const int m3_sys_color_dynamic_light_outline_variant = 2131100268;

            // aapt resource value: 0x7f06026d
            public const int m3_sys_color_dynamic_light_primary = 2131100269;

            // aapt resource value: 0x7f06026e
            public const int m3_sys_color_dynamic_light_primary_container = 2131100270;

            // aapt resource value: 0x7f06026f
            public const int m3_sys_color_dynamic_light_secondary = 2131100271;

            // aapt resource value: 0x7f060270
            public const int m3_sys_color_dynamic_light_secondary_container = 2131100272;

            // aapt resource value: 0x7f060271
            public const int m3_sys_color_dynamic_light_surface = 2131100273;

            // aapt resource value: 0x7f060272
            public const int m3_sys_color_dynamic_light_surface_bright = 2131100274;

            // aapt resource value: 0x7f060273
            public const int m3_sys_color_dynamic_light_surface_container = 2131100275;

            // aapt resource value: 0x7f060274
            public const int m3_sys_color_dynamic_light_surface_container_high = 2131100276;

            // aapt resource value: 0x7f060275
            public const int m3_sys_color_dynamic_light_surface_container_highest = 2131100277;

            // aapt resource value: 0x7f060276
            public const int m3_sys_color_dynamic_light_surface_container_low = 2131100278;

            // aapt resource value: 0x7f060277
            public const int m3_sys_color_dynamic_light_surface_container_lowest = 2131100279;

            // aapt resource value: 0x7f060278
            public const int m3_sys_color_dynamic_light_surface_dim = 2131100280;

            // aapt resource value: 0x7f060279
            public const int m3_sys_color_dynamic_light_surface_variant = 2131100281;

            // aapt resource value: 0x7f06027a
            public const int m3_sys_color_dynamic_light_tertiary = 2131100282;

            // aapt resource value: 0x7f06027b
            public const int m3_sys_color_dynamic_light_tertiary_container = 2131100283;

            // aapt resource value: 0x7f06027c
            public const int m3_sys_color_dynamic_on_primary_fixed = 2131100284;

            // aapt resource value: 0x7f06027d
            public const int m3_sys_color_dynamic_on_primary_fixed_variant = 2131100285;

            // aapt resource value: 0x7f06027e
            public const int m3_sys_color_dynamic_on_secondary_fixed = 2131100286;

            // aapt resource value: 0x7f06027f
            public const int m3_sys_color_dynamic_on_secondary_fixed_variant = 2131100287;

            // aapt resource value: 0x7f060280
            public const int m3_sys_color_dynamic_on_tertiary_fixed = 2131100288;

            // aapt resource value: 0x7f060281
            public const int m3_sys_color_dynamic_on_tertiary_fixed_variant = 2131100289;

            // aapt resource value: 0x7f060282
            public const int m3_sys_color_dynamic_primary_fixed = 2131100290;

            // aapt resource value: 0x7f060283
            public const int m3_sys_color_dynamic_primary_fixed_dim = 2131100291;

            // aapt resource value: 0x7f060284
            public const int m3_sys_color_dynamic_secondary_fixed = 2131100292;

            // aapt resource value: 0x7f060285
            public const int m3_sys_color_dynamic_secondary_fixed_dim = 2131100293;

            // aapt resource value: 0x7f060286
            public const int m3_sys_color_dynamic_tertiary_fixed = 2131100294;

            // aapt resource value: 0x7f060287
            public const int m3_sys_color_dynamic_tertiary_fixed_dim = 2131100295;

            // aapt resource value: 0x7f060288
            public const int m3_sys_color_light_background = 2131100296;

            // aapt resource value: 0x7f060289
            public const int m3_sys_color_light_error = 2131100297;

            // aapt resource value: 0x7f06028a
            public const int m3_sys_color_light_error_container = 2131100298;

            // aapt resource value: 0x7f06028b
            public const int m3_sys_color_light_inverse_on_surface = 2131100299;

            // aapt resource value: 0x7f06028c
            public const int m3_sys_color_light_inverse_primary = 2131100300;

            // aapt resource value: 0x7f06028d
            public const int m3_sys_color_light_inverse_surface = 2131100301;

            // aapt resource value: 0x7f06028e
            public const int m3_sys_color_light_on_background = 2131100302;

            // aapt resource value: 0x7f06028f
            public const int m3_sys_color_light_on_error = 2131100303;

            // aapt resource value: 0x7f060290
            public const int m3_sys_color_light_on_error_container = 2131100304;

            // aapt resource value: 0x7f060291
            public const int m3_sys_color_light_on_primary = 2131100305;

            // aapt resource value: 0x7f060292
            public const int m3_sys_color_light_on_primary_container = 2131100306;

            // aapt resource value: 0x7f060293
            public const int m3_sys_color_light_on_secondary = 2131100307;

            // aapt resource value: 0x7f060294
            public const int m3_sys_color_light_on_secondary_container = 2131100308;

            // aapt resource value: 0x7f060295
            public const int m3_sys_color_light_on_surface = 2131100309;

            // aapt resource value: 0x7f060296
            public const int m3_sys_color_light_on_surface_variant = 2131100310;

            // aapt resource value: 0x7f060297
            public const int m3_sys_color_light_on_tertiary = 2131100311;

            // aapt resource value: 0x7f060298
            public const int m3_sys_color_light_on_tertiary_container = 2131100312;

            // aapt resource value: 0x7f060299
            public const int m3_sys_color_light_outline = 2131100313;

            // aapt resource value: 0x7f06029a
            public const int m3_sys_color_light_outline_variant = 2131100314;

            // aapt resource value: 0x7f06029b
            public const int m3_sys_color_light_primary = 2131100315;

            // aapt resource value: 0x7f06029c
            public const int m3_sys_color_light_primary_container = 2131100316;

            // aapt resource value: 0x7f06029d
            public const int m3_sys_color_light_secondary = 2131100317;

            // aapt resource value: 0x7f06029e
            public const int m3_sys_color_light_secondary_container = 2131100318;

            // aapt resource value: 0x7f06029f
            public const int m3_sys_color_light_surface = 2131100319;

            // aapt resource value: 0x7f0602a0
            public const int m3_sys_color_light_surface_bright = 2131100320;

            // aapt resource value: 0x7f0602a1
            public const int m3_sys_color_light_surface_container = 2131100321;

            // aapt resource value: 0x7f0602a2
            public const int m3_sys_color_light_surface_container_high = 2131100322;

            // aapt resource value: 0x7f0602a3
            public const int m3_sys_color_light_surface_container_highest = 2131100323;

            // aapt resource value: 0x7f0602a4
            public const int m3_sys_color_light_surface_container_low = 2131100324;

            // aapt resource value: 0x7f0602a5
            public const int m3_sys_color_light_surface_container_lowest = 2131100325;

            // aapt resource value: 0x7f0602a6
            public const int m3_sys_color_light_surface_dim = 2131100326;

            // aapt resource value: 0x7f0602a7
            public const int m3_sys_color_light_surface_variant = 2131100327;

            // aapt resource value: 0x7f0602a8
            public const int m3_sys_color_light_tertiary = 2131100328;

            // aapt resource value: 0x7f0602a9
            public const int m3_sys_color_light_tertiary_container = 2131100329;

            // aapt resource value: 0x7f0602aa
            public const int m3_sys_color_on_primary_fixed = 2131100330;

            // aapt resource value: 0x7f0602ab
            public const int m3_sys_color_on_primary_fixed_variant = 2131100331;

            // aapt resource value: 0x7f0602ac
            public const int m3_sys_color_on_secondary_fixed = 2131100332;

            // aapt resource value: 0x7f0602ad
            public const int m3_sys_color_on_secondary_fixed_variant = 2131100333;

            // aapt resource value: 0x7f0602ae
            public const int m3_sys_color_on_tertiary_fixed = 2131100334;

            // aapt resource value: 0x7f0602af
            public const int m3_sys_color_on_tertiary_fixed_variant = 2131100335;

            // aapt resource value: 0x7f0602b0
            public const int m3_sys_color_primary_fixed = 2131100336;

            // aapt resource value: 0x7f0602b1
            public const int m3_sys_color_primary_fixed_dim = 2131100337;

            // aapt resource value: 0x7f0602b2
            public const int m3_sys_color_secondary_fixed = 2131100338;

            // aapt resource value: 0x7f0602b3
            public const int m3_sys_color_secondary_fixed_dim = 2131100339;

            // aapt resource value: 0x7f0602b4
            public const int m3_sys_color_tertiary_fixed = 2131100340;

            // aapt resource value: 0x7f0602b5
            public const int m3_sys_color_tertiary_fixed_dim = 2131100341;

            // aapt resource value: 0x7f0602b6
            public const int m3_tabs_icon_color = 2131100342;

            // aapt resource value: 0x7f0602b7
            public const int m3_tabs_icon_color_secondary = 2131100343;

            // aapt resource value: 0x7f0602b8
            public const int m3_tabs_ripple_color = 2131100344;

            // aapt resource value: 0x7f0602b9
            public const int m3_tabs_ripple_color_secondary = 2131100345;

            // aapt resource value: 0x7f0602ba
            public const int m3_tabs_text_color = 2131100346;

            // aapt resource value: 0x7f0602bb
            public const int m3_tabs_text_color_secondary = 2131100347;

            // aapt resource value: 0x7f0602bc
            public const int m3_text_button_background_color_selector = 2131100348;

            // aapt resource value: 0x7f0602bd
            public const int m3_text_button_foreground_color_selector = 2131100349;

            // aapt resource value: 0x7f0602be
            public const int m3_text_button_ripple_color_selector = 2131100350;

            // aapt resource value: 0x7f0602bf
            public const int m3_textfield_filled_background_color = 2131100351;

            // aapt resource value: 0x7f0602c0
            public const int m3_textfield_indicator_text_color = 2131100352;

            // aapt resource value: 0x7f0602c1
            public const int m3_textfield_input_text_color = 2131100353;

            // aapt resource value: 0x7f0602c2
            public const int m3_textfield_label_color = 2131100354;

            // aapt resource value: 0x7f0602c3
            public const int m3_textfield_stroke_color = 2131100355;

            // aapt resource value: 0x7f0602c4
            public const int m3_timepicker_button_background_color = 2131100356;

            // aapt resource value: 0x7f0602c5
            public const int m3_timepicker_button_ripple_color = 2131100357;

            // aapt resource value: 0x7f0602c6
            public const int m3_timepicker_button_text_color = 2131100358;

            // aapt resource value: 0x7f0602c7
            public const int m3_timepicker_clock_text_color = 2131100359;

            // aapt resource value: 0x7f0602c8
            public const int m3_timepicker_display_background_color = 2131100360;

            // aapt resource value: 0x7f0602c9
            public const int m3_timepicker_display_ripple_color = 2131100361;

            // aapt resource value: 0x7f0602ca
            public const int m3_timepicker_display_text_color = 2131100362;

            // aapt resource value: 0x7f0602cb
            public const int m3_timepicker_secondary_text_button_ripple_color = 2131100363;

            // aapt resource value: 0x7f0602cc
            public const int m3_timepicker_secondary_text_button_text_color = 2131100364;

            // aapt resource value: 0x7f0602cd
            public const int m3_timepicker_time_input_stroke_color = 2131100365;

            // aapt resource value: 0x7f0602ce
            public const int m3_tonal_button_ripple_color_selector = 2131100366;

            // aapt resource value: 0x7f0602cf
            public const int material_blue_grey_800 = 2131100367;

            // aapt resource value: 0x7f0602d0
            public const int material_blue_grey_900 = 2131100368;

            // aapt resource value: 0x7f0602d1
            public const int material_blue_grey_950 = 2131100369;

            // aapt resource value: 0x7f0602d2
            public const int material_cursor_color = 2131100370;

            // aapt resource value: 0x7f0602d3
            public const int material_deep_teal_200 = 2131100371;

            // aapt resource value: 0x7f0602d4
            public const int material_deep_teal_500 = 2131100372;

            // aapt resource value: 0x7f0602d5
            public const int material_divider_color = 2131100373;

            // aapt resource value: 0x7f0602d6
            public const int material_dynamic_neutral0 = 2131100374;

            // aapt resource value: 0x7f0602d7
            public const int material_dynamic_neutral10 = 2131100375;

            // aapt resource value: 0x7f0602d8
            public const int material_dynamic_neutral100 = 2131100376;

            // aapt resource value: 0x7f0602d9
            public const int material_dynamic_neutral20 = 2131100377;

            // aapt resource value: 0x7f0602da
            public const int material_dynamic_neutral30 = 2131100378;

            // aapt resource value: 0x7f0602db
            public const int material_dynamic_neutral40 = 2131100379;

            // aapt resource value: 0x7f0602dc
            public const int material_dynamic_neutral50 = 2131100380;

            // aapt resource value: 0x7f0602dd
            public const int material_dynamic_neutral60 = 2131100381;

            // aapt resource value: 0x7f0602de
            public const int material_dynamic_neutral70 = 2131100382;

            // aapt resource value: 0x7f0602df
            public const int material_dynamic_neutral80 = 2131100383;

            // aapt resource value: 0x7f0602e0
            public const int material_dynamic_neutral90 = 2131100384;

            // aapt resource value: 0x7f0602e1
            public const int material_dynamic_neutral95 = 2131100385;

            // aapt resource value: 0x7f0602e2
            public const int material_dynamic_neutral99 = 2131100386;

            // aapt resource value: 0x7f0602e3
            public const int material_dynamic_neutral_variant0 = 2131100387;

            // aapt resource value: 0x7f0602e4
            public const int material_dynamic_neutral_variant10 = 2131100388;

            // aapt resource value: 0x7f0602e5
            public const int material_dynamic_neutral_variant100 = 2131100389;

            // aapt resource value: 0x7f0602e6
            public const int material_dynamic_neutral_variant20 = 2131100390;

            // aapt resource value: 0x7f0602e7
            public const int material_dynamic_neutral_variant30 = 2131100391;

            // aapt resource value: 0x7f0602e8
            public const int material_dynamic_neutral_variant40 = 2131100392;

            // aapt resource value: 0x7f0602e9
            public const int material_dynamic_neutral_variant50 = 2131100393;

            // aapt resource value: 0x7f0602ea
            public const int material_dynamic_neutral_variant60 = 2131100394;

            // aapt resource value: 0x7f0602eb
            public const int material_dynamic_neutral_variant70 = 2131100395;

            // aapt resource value: 0x7f0602ec
            public const int material_dynamic_neutral_variant80 = 2131100396;

            // aapt resource value: 0x7f0602ed
            public const int material_dynamic_neutral_variant90 = 2131100397;

            // aapt resource value: 0x7f0602ee
            public const int material_dynamic_neutral_variant95 = 2131100398;

            // aapt resource value: 0x7f0602ef
            public const int material_dynamic_neutral_variant99 = 2131100399;

            // aapt resource value: 0x7f0602f0
            public const int material_dynamic_primary0 = 2131100400;

            // aapt resource value: 0x7f0602f1
            public const int material_dynamic_primary10 = 2131100401;

            // aapt resource value: 0x7f0602f2
            public const int material_dynamic_primary100 = 2131100402;

            // aapt resource value: 0x7f0602f3
            public const int material_dynamic_primary20 = 2131100403;

            // aapt resource value: 0x7f0602f4
            public const int material_dynamic_primary30 = 2131100404;

            // aapt resource value: 0x7f0602f5
            public const int material_dynamic_primary40 = 2131100405;

            // aapt resource value: 0x7f0602f6
            public const int material_dynamic_primary50 = 2131100406;

            // aapt resource value: 0x7f0602f7
            public const int material_dynamic_primary60 = 2131100407;

            // aapt resource value: 0x7f0602f8
            public const int material_dynamic_primary70 = 2131100408;

            // aapt resource value: 0x7f0602f9
            public const int material_dynamic_primary80 = 2131100409;

            // aapt resource value: 0x7f0602fa
            public const int material_dynamic_primary90 = 2131100410;

            // aapt resource value: 0x7f0602fb
            public const int material_dynamic_primary95 = 2131100411;

            // aapt resource value: 0x7f0602fc
            public const int material_dynamic_primary99 = 2131100412;

            // aapt resource value: 0x7f0602fd
            public const int material_dynamic_secondary0 = 2131100413;

            // aapt resource value: 0x7f0602fe
            public const int material_dynamic_secondary10 = 2131100414;

            // aapt resource value: 0x7f0602ff
            public const int material_dynamic_secondary100 = 2131100415;

            // aapt resource value: 0x7f060300
            public const int material_dynamic_secondary20 = 2131100416;

            // aapt resource value: 0x7f060301
            public const int material_dynamic_secondary30 = 2131100417;

            // aapt resource value: 0x7f060302
            public const int material_dynamic_secondary40 = 2131100418;

            // aapt resource value: 0x7f060303
            public const int material_dynamic_secondary50 = 2131100419;

            // aapt resource value: 0x7f060304
            public const int material_dynamic_secondary60 = 2131100420;

            // aapt resource value: 0x7f060305
            public const int material_dynamic_secondary70 = 2131100421;

            // aapt resource value: 0x7f060306
            public const int material_dynamic_secondary80 = 2131100422;

            // aapt resource value: 0x7f060307
            public const int material_dynamic_secondary90 = 2131100423;

            // aapt resource value: 0x7f060308
            public const int material_dynamic_secondary95 = 2131100424;

            // aapt resource value: 0x7f060309
            public const int material_dynamic_secondary99 = 2131100425;

            // aapt resource value: 0x7f06030a
            public const int material_dynamic_tertiary0 = 2131100426;

            // aapt resource value: 0x7f06030b
            public const int material_dynamic_tertiary10 = 2131100427;

            // aapt resource value: 0x7f06030c
            public const int material_dynamic_tertiary100 = 2131100428;

            // aapt resource value: 0x7f06030d
            public const int material_dynamic_tertiary20 = 2131100429;

            // aapt resource value: 0x7f06030e
            public const int material_dynamic_tertiary30 = 2131100430;

            // aapt resource value: 0x7f06030f
            public const int material_dynamic_tertiary40 = 2131100431;

            // aapt resource value: 0x7f060310
            public const int material_dynamic_tertiary50 = 2131100432;

            // aapt resource value: 0x7f060311
            public const int material_dynamic_tertiary60 = 2131100433;

            // aapt resource value: 0x7f060312
            public const int material_dynamic_tertiary70 = 2131100434;

            // aapt resource value: 0x7f060313
            public const int material_dynamic_tertiary80 = 2131100435;

            // aapt resource value: 0x7f060314
            public const int material_dynamic_tertiary90 = 2131100436;

            // aapt resource value: 0x7f060315
            public const int material_dynamic_tertiary95 = 2131100437;

            // aapt resource value: 0x7f060316
            public const int material_dynamic_tertiary99 = 2131100438;

            // aapt resource value: 0x7f060317
            public const int material_grey_100 = 2131100439;

            // aapt resource value: 0x7f060318
            public const int material_grey_300 = 2131100440;

            // aapt resource value: 0x7f060319
            public const int material_grey_50 = 2131100441;

            // aapt resource value: 0x7f06031a
            public const int material_grey_600 = 2131100442;

            // aapt resource value: 0x7f06031b
            public const int material_grey_800 = 2131100443;

            // aapt resource value: 0x7f06031c
            public const int material_grey_850 = 2131100444;

            // aapt resource value: 0x7f06031d
            public const int material_grey_900 = 2131100445;

            // aapt resource value: 0x7f06031e
            public const int material_harmonized_color_error = 2131100446;

            // aapt resource value: 0x7f06031f
            public const int material_harmonized_color_error_container = 2131100447;

            // aapt resource value: 0x7f060320
            public const int material_harmonized_color_on_error = 2131100448;

            // aapt resource value: 0x7f060321
            public const int material_harmonized_color_on_error_container = 2131100449;

            // aapt resource value: 0x7f060322
            public const int material_on_background_disabled = 2131100450;

            // aapt resource value: 0x7f060323
            public const int material_on_background_emphasis_high_type = 2131100451;

            // aapt resource value: 0x7f060324
            public const int material_on_background_emphasis_medium = 2131100452;

            // aapt resource value: 0x7f060325
            public const int material_on_primary_disabled = 2131100453;

            // aapt resource value: 0x7f060326
            public const int material_on_primary_emphasis_high_type = 2131100454;

            // aapt resource value: 0x7f060327
            public const int material_on_primary_emphasis_medium = 2131100455;

            // aapt resource value: 0x7f060328
            public const int material_on_surface_disabled = 2131100456;

            // aapt resource value: 0x7f060329
            public const int material_on_surface_emphasis_high_type = 2131100457;

            // aapt resource value: 0x7f06032a
            public const int material_on_surface_emphasis_medium = 2131100458;

            // aapt resource value: 0x7f06032b
            public const int material_on_surface_stroke = 2131100459;

            // aapt resource value: 0x7f06032c
            public const int material_personalized__highlighted_text = 2131100460;

            // aapt resource value: 0x7f06032d
            public const int material_personalized__highlighted_text_inverse = 2131100461;

            // aapt resource value: 0x7f06032e
            public const int material_personalized_color_background = 2131100462;

            // aapt resource value: 0x7f06032f
            public const int material_personalized_color_control_activated = 2131100463;

            // aapt resource value: 0x7f060330
            public const int material_personalized_color_control_highlight = 2131100464;

            // aapt resource value: 0x7f060331
            public const int material_personalized_color_control_normal = 2131100465;

            // aapt resource value: 0x7f060332
            public const int material_personalized_color_error = 2131100466;

            // aapt resource value: 0x7f060333
            public const int material_personalized_color_error_container = 2131100467;

            // aapt resource value: 0x7f060334
            public const int material_personalized_color_on_background = 2131100468;

            // aapt resource value: 0x7f060335
            public const int material_personalized_color_on_error = 2131100469;

            // aapt resource value: 0x7f060336
            public const int material_personalized_color_on_error_container = 2131100470;

            // aapt resource value: 0x7f060337
            public const int material_personalized_color_on_primary = 2131100471;

            // aapt resource value: 0x7f060338
            public const int material_personalized_color_on_primary_container = 2131100472;

            // aapt resource value: 0x7f060339
            public const int material_personalized_color_on_secondary = 2131100473;

            // aapt resource value: 0x7f06033a
            public const int material_personalized_color_on_secondary_container = 2131100474;

            // aapt resource value: 0x7f06033b
            public const int material_personalized_color_on_surface = 2131100475;

            // aapt resource value: 0x7f06033c
            public const int material_personalized_color_on_surface_inverse = 2131100476;

            // aapt resource value: 0x7f06033d
            public const int material_personalized_color_on_surface_variant = 2131100477;

            // aapt resource value: 0x7f06033e
            public const int material_personalized_color_on_tertiary = 2131100478;

            // aapt resource value: 0x7f06033f
            public const int material_personalized_color_on_tertiary_container = 2131100479;

            // aapt resource value: 0x7f060340
            public const int material_personalized_color_outline = 2131100480;

            // aapt resource value: 0x7f060341
            public const int material_personalized_color_outline_variant = 2131100481;

            // aapt resource value: 0x7f060342
            public const int material_personalized_color_primary = 2131100482;

            // aapt resource value: 0x7f060343
            public const int material_personalized_color_primary_container = 2131100483;

            // aapt resource value: 0x7f060344
            public const int material_personalized_color_primary_inverse = 2131100484;

            // aapt resource value: 0x7f060345
            public const int material_personalized_color_primary_text = 2131100485;

            // aapt resource value: 0x7f060346
            public const int material_personalized_color_primary_text_inverse = 2131100486;

            // aapt resource value: 0x7f060347
            public const int material_personalized_color_secondary = 2131100487;

            // aapt resource value: 0x7f060348
            public const int material_personalized_color_secondary_container = 2131100488;

            // aapt resource value: 0x7f060349
            public const int material_personalized_color_secondary_text = 2131100489;

            // aapt resource value: 0x7f06034a
            public const int material_personalized_color_secondary_text_inverse = 2131100490;

            // aapt resource value: 0x7f06034b
            public const int material_personalized_color_surface = 2131100491;

            // aapt resource value: 0x7f06034c
            public const int material_personalized_color_surface_bright = 2131100492;

            // aapt resource value: 0x7f06034d
            public const int material_personalized_color_surface_container = 2131100493;

            // aapt resource value: 0x7f06034e
            public const int material_personalized_color_surface_container_high = 2131100494;

            // aapt resource value: 0x7f06034f
            public const int material_personalized_color_surface_container_highest = 2131100495;

            // aapt resource value: 0x7f060350
            public const int material_personalized_color_surface_container_low = 2131100496;

            // aapt resource value: 0x7f060351
            public const int material_personalized_color_surface_container_lowest = 2131100497;

            // aapt resource value: 0x7f060352
            public const int material_personalized_color_surface_dim = 2131100498;

            // aapt resource value: 0x7f060353
            public const int material_personalized_color_surface_inverse = 2131100499;

            // aapt resource value: 0x7f060354
            public const int material_personalized_color_surface_variant = 2131100500;

            // aapt resource value: 0x7f060355
            public const int material_personalized_color_tertiary = 2131100501;

            // aapt resource value: 0x7f060356
            public const int material_personalized_color_tertiary_container = 2131100502;

            // aapt resource value: 0x7f060357
            public const int material_personalized_color_text_hint_foreground_inverse = 2131100503;

            // aapt resource value: 0x7f060358
            public const int material_personalized_color_text_primary_inverse = 2131100504;

            // aapt resource value: 0x7f060359
            public const int material_personalized_color_text_primary_inverse_disable_only = 2131100505;

            // aapt resource value: 0x7f06035a
            public const int material_personalized_color_text_secondary_and_tertiary_inverse = 2131100506;

            // aapt resource value: 0x7f06035b
            public const int material_personalized_color_text_secondary_and_tertiary_inverse_disabled = 2131100507;

            // aapt resource value: 0x7f06035c
            public const int material_personalized_hint_foreground = 2131100508;

            // aapt resource value: 0x7f06035d
            public const int material_personalized_hint_foreground_inverse = 2131100509;

            // aapt resource value: 0x7f06035e
            public const int material_personalized_primary_inverse_text_disable_only = 2131100510;

            // aapt resource value: 0x7f06035f
            public const int material_personalized_primary_text_disable_only = 2131100511;

            // aapt resource value: 0x7f060360
            public const int material_slider_active_tick_marks_color = 2131100512;

            // aapt resource value: 0x7f060361
            public const int material_slider_active_track_color = 2131100513;

            // aapt resource value: 0x7f060362
            public const int material_slider_halo_color = 2131100514;

            // aapt resource value: 0x7f060363
            public const int material_slider_inactive_tick_marks_color = 2131100515;

            // aapt resource value: 0x7f060364
            public const int material_slider_inactive_track_color = 2131100516;

            // aapt resource value: 0x7f060365
            public const int material_slider_thumb_color = 2131100517;

            // aapt resource value: 0x7f060366
            public const int material_timepicker_button_background = 2131100518;

            // aapt resource value: 0x7f060367
            public const int material_timepicker_button_stroke = 2131100519;

            // aapt resource value: 0x7f060368
            public const int material_timepicker_clock_text_color = 2131100520;

            // aapt resource value: 0x7f060369
            public const int material_timepicker_clockface = 2131100521;

            // aapt resource value: 0x7f06036a
            public const int material_timepicker_modebutton_tint = 2131100522;

            // aapt resource value: 0x7f06036b
            public const int mtrl_btn_bg_color_selector = 2131100523;

            // aapt resource value: 0x7f06036c
            public const int mtrl_btn_ripple_color = 2131100524;

            // aapt resource value: 0x7f06036d
            public const int mtrl_btn_stroke_color_selector = 2131100525;

            // aapt resource value: 0x7f06036e
            public const int mtrl_btn_text_btn_bg_color_selector = 2131100526;

            // aapt resource value: 0x7f06036f
            public const int mtrl_btn_text_btn_ripple_color = 2131100527;

            // aapt resource value: 0x7f060370
            public const int mtrl_btn_text_color_disabled = 2131100528;

            // aapt resource value: 0x7f060371
            public const int mtrl_btn_text_color_selector = 2131100529;

            // aapt resource value: 0x7f060372
            public const int mtrl_btn_transparent_bg_color = 2131100530;

            // aapt resource value: 0x7f060373
            public const int mtrl_calendar_item_stroke_color = 2131100531;

            // aapt resource value: 0x7f060374
            public const int mtrl_calendar_selected_range = 2131100532;

            // aapt resource value: 0x7f060375
            public const int mtrl_card_view_foreground = 2131100533;

            // aapt resource value: 0x7f060376
            public const int mtrl_card_view_ripple = 2131100534;

            // aapt resource value: 0x7f060377
            public const int mtrl_chip_background_color = 2131100535;

            // aapt resource value: 0x7f060378
            public const int mtrl_chip_close_icon_tint = 2131100536;

            // aapt resource value: 0x7f060379
            public const int mtrl_chip_surface_color = 2131100537;

            // aapt resource value: 0x7f06037a
            public const int mtrl_chip_text_color = 2131100538;

            // aapt resource value: 0x7f06037b
            public const int mtrl_choice_chip_background_color = 2131100539;

            // aapt resource value: 0x7f06037c
            public const int mtrl_choice_chip_ripple_color = 2131100540;

            // aapt resource value: 0x7f06037d
            public const int mtrl_choice_chip_text_color = 2131100541;

            // aapt resource value: 0x7f06037e
            public const int mtrl_error = 2131100542;

            // aapt resource value: 0x7f06037f
            public const int mtrl_fab_bg_color_selector = 2131100543;

            // aapt resource value: 0x7f060380
            public const int mtrl_fab_icon_text_color_selector = 2131100544;

            // aapt resource value: 0x7f060381
            public const int mtrl_fab_ripple_color = 2131100545;

            // aapt resource value: 0x7f060382
            public const int mtrl_filled_background_color = 2131100546;

            // aapt resource value: 0x7f060383
            public const int mtrl_filled_icon_tint = 2131100547;

            // aapt resource value: 0x7f060384
            public const int mtrl_filled_stroke_color = 2131100548;

            // aapt resource value: 0x7f060385
            public const int mtrl_indicator_text_color = 2131100549;

            // aapt resource value: 0x7f060386
            public const int mtrl_navigation_bar_colored_item_tint = 2131100550;

            // aapt resource value: 0x7f060387
            public const int mtrl_navigation_bar_colored_ripple_color = 2131100551;

            // aapt resource value: 0x7f060388
            public const int mtrl_navigation_bar_item_tint = 2131100552;

            // aapt resource value: 0x7f060389
            public const int mtrl_navigation_bar_ripple_color = 2131100553;

            // aapt resource value: 0x7f06038a
            public const int mtrl_navigation_item_background_color = 2131100554;

            // aapt resource value: 0x7f06038b
            public const int mtrl_navigation_item_icon_tint = 2131100555;

            // aapt resource value: 0x7f06038c
            public const int mtrl_navigation_item_text_color = 2131100556;

            // aapt resource value: 0x7f06038d
            public const int mtrl_on_primary_text_btn_text_color_selector = 2131100557;

            // aapt resource value: 0x7f06038e
            public const int mtrl_on_surface_ripple_color = 2131100558;

            // aapt resource value: 0x7f06038f
            public const int mtrl_outlined_icon_tint = 2131100559;

            // aapt resource value: 0x7f060390
            public const int mtrl_outlined_stroke_color = 2131100560;

            // aapt resource value: 0x7f060391
            public const int mtrl_popupmenu_overlay_color = 2131100561;

            // aapt resource value: 0x7f060392
            public const int mtrl_scrim_color = 2131100562;

            // aapt resource value: 0x7f060393
            public const int mtrl_switch_thumb_icon_tint = 2131100563;

            // aapt resource value: 0x7f060394
            public const int mtrl_switch_thumb_tint = 2131100564;

            // aapt resource value: 0x7f060395
            public const int mtrl_switch_track_decoration_tint = 2131100565;

            // aapt resource value: 0x7f060396
            public const int mtrl_switch_track_tint = 2131100566;

            // aapt resource value: 0x7f060397
            public const int mtrl_tabs_colored_ripple_color = 2131100567;

            // aapt resource value: 0x7f060398
            public const int mtrl_tabs_icon_color_selector = 2131100568;

            // aapt resource value: 0x7f060399
            public const int mtrl_tabs_icon_color_selector_colored = 2131100569;

            // aapt resource value: 0x7f06039a
            public const int mtrl_tabs_legacy_text_color_selector = 2131100570;

            // aapt resource value: 0x7f06039b
            public const int mtrl_tabs_ripple_color = 2131100571;

            // aapt resource value: 0x7f06039c
            public const int mtrl_text_btn_text_color_selector = 2131100572;

            // aapt resource value: 0x7f06039d
            public const int mtrl_textinput_default_box_stroke_color = 2131100573;

            // aapt resource value: 0x7f06039e
            public const int mtrl_textinput_disabled_color = 2131100574;

            // aapt resource value: 0x7f06039f
            public const int mtrl_textinput_filled_box_default_background_color = 2131100575;

            // aapt resource value: 0x7f0603a0
            public const int mtrl_textinput_focused_box_stroke_color = 2131100576;

            // aapt resource value: 0x7f0603a1
            public const int mtrl_textinput_hovered_box_stroke_color = 2131100577;

            // aapt resource value: 0x7f0603a2
            public const int notification_action_color_filter = 2131100578;

            // aapt resource value: 0x7f0603a3
            public const int notification_icon_bg_color = 2131100579;

            // aapt resource value: 0x7f0603a4
            public const int notification_material_background_media_default_color = 2131100580;

            // aapt resource value: 0x7f0603a5
            public const int preference_fallback_accent_color = 2131100581;

            // aapt resource value: 0x7f0603a6
            public const int primary_dark_material_dark = 2131100582;

            // aapt resource value: 0x7f0603a7
            public const int primary_dark_material_light = 2131100583;

            // aapt resource value: 0x7f0603a8
            public const int primary_material_dark = 2131100584;

            // aapt resource value: 0x7f0603a9
            public const int primary_material_light = 2131100585;

            // aapt resource value: 0x7f0603aa
            public const int primary_text_default_material_dark = 2131100586;

            // aapt resource value: 0x7f0603ab
            public const int primary_text_default_material_light = 2131100587;

            // aapt resource value: 0x7f0603ac
            public const int primary_text_disabled_material_dark = 2131100588;

            // aapt resource value: 0x7f0603ad
            public const int primary_text_disabled_material_light = 2131100589;

            // aapt resource value: 0x7f0603ae
            public const int push_notification_tint = 2131100590;

            // aapt resource value: 0x7f0603af
            public const int ripple_material_dark = 2131100591;

            // aapt resource value: 0x7f0603b0
            public const int ripple_material_light = 2131100592;

            // aapt resource value: 0x7f0603b1
            public const int secondary_text_default_material_dark = 2131100593;

            // aapt resource value: 0x7f0603b2
            public const int secondary_text_default_material_light = 2131100594;

            // aapt resource value: 0x7f0603b3
            public const int secondary_text_disabled_material_dark = 2131100595;

            // aapt resource value: 0x7f0603b4
            public const int secondary_text_disabled_material_light = 2131100596;

            // aapt resource value: 0x7f0603b5
            public const int signature_pad_dark_color = 2131100597;

            // aapt resource value: 0x7f0603b6
            public const int signature_pad_light_color = 2131100598;

            // aapt resource value: 0x7f0603b7
            public const int switch_thumb_disabled_material_dark = 2131100599;

            // aapt resource value: 0x7f0603b8
            public const int switch_thumb_disabled_material_light = 2131100600;

            // aapt resource value: 0x7f0603b9
            public const int switch_thumb_material_dark = 2131100601;

            // aapt resource value: 0x7f0603ba
            public const int switch_thumb_material_light = 2131100602;

            // aapt resource value: 0x7f0603bb
            public const int switch_thumb_normal_material_dark = 2131100603;

            // aapt resource value: 0x7f0603bc
            public const int switch_thumb_normal_material_light = 2131100604;

            // aapt resource value: 0x7f0603bd
            public const int tooltip_background_dark = 2131100605;

            // aapt resource value: 0x7f0603be
            public const int tooltip_background_light = 2131100606;

            // aapt resource value: 0x7f0603bf
            public const int vpi__background_holo_dark = 2131100607;

            // aapt resource value: 0x7f0603c0
            public const int vpi__background_holo_light = 2131100608;

            // aapt resource value: 0x7f0603c1
            public const int vpi__bright_foreground_disabled_holo_dark = 2131100609;

            // aapt resource value: 0x7f0603c2
            public const int vpi__bright_foreground_disabled_holo_light = 2131100610;

            // aapt resource value: 0x7f0603c3
            public const int vpi__bright_foreground_holo_dark = 2131100611;

            // aapt resource value: 0x7f0603c4
            public const int vpi__bright_foreground_holo_light = 2131100612;

            // aapt resource value: 0x7f0603c5
            public const int vpi__bright_foreground_inverse_holo_dark = 2131100613;

            // aapt resource value: 0x7f0603c6
            public const int vpi__bright_foreground_inverse_holo_light = 2131100614;

            // aapt resource value: 0x7f0603c7
            public const int white_disabled_material = 2131100615;
        }
    }
}
#pragma warning restore 1591
