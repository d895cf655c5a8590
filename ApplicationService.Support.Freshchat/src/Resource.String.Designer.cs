#pragma warning disable 1591

namespace ApplicationService.Support.Freshchat {
	
	
	/// <summary>Resource designer</summary>
	public partial class Resource {
		
		public partial class String {
			
			// aapt resource value: 0x7f130000
			public static int abc_action_bar_home_description = 2131820544;
			
			// aapt resource value: 0x7f130001
			public static int abc_action_bar_up_description = 2131820545;
			
			// aapt resource value: 0x7f130002
			public static int abc_action_menu_overflow_description = 2131820546;
			
			// aapt resource value: 0x7f130003
			public static int abc_action_mode_done = 2131820547;
			
			// aapt resource value: 0x7f130005
			public static int abc_activitychooserview_choose_application = 2131820549;
			
			// aapt resource value: 0x7f130004
			public static int abc_activity_chooser_view_see_all = 2131820548;
			
			// aapt resource value: 0x7f130006
			public static int abc_capital_off = 2131820550;
			
			// aapt resource value: 0x7f130007
			public static int abc_capital_on = 2131820551;
			
			// aapt resource value: 0x7f130008
			public static int abc_menu_alt_shortcut_label = 2131820552;
			
			// aapt resource value: 0x7f130009
			public static int abc_menu_ctrl_shortcut_label = 2131820553;
			
			// aapt resource value: 0x7f13000a
			public static int abc_menu_delete_shortcut_label = 2131820554;
			
			// aapt resource value: 0x7f13000b
			public static int abc_menu_enter_shortcut_label = 2131820555;
			
			// aapt resource value: 0x7f13000c
			public static int abc_menu_function_shortcut_label = 2131820556;
			
			// aapt resource value: 0x7f13000d
			public static int abc_menu_meta_shortcut_label = 2131820557;
			
			// aapt resource value: 0x7f13000e
			public static int abc_menu_shift_shortcut_label = 2131820558;
			
			// aapt resource value: 0x7f13000f
			public static int abc_menu_space_shortcut_label = 2131820559;
			
			// aapt resource value: 0x7f130010
			public static int abc_menu_sym_shortcut_label = 2131820560;
			
			// aapt resource value: 0x7f130011
			public static int abc_prepend_shortcut_label = 2131820561;
			
			// aapt resource value: 0x7f130013
			public static int abc_searchview_description_clear = 2131820563;
			
			// aapt resource value: 0x7f130014
			public static int abc_searchview_description_query = 2131820564;
			
			// aapt resource value: 0x7f130015
			public static int abc_searchview_description_search = 2131820565;
			
			// aapt resource value: 0x7f130016
			public static int abc_searchview_description_submit = 2131820566;
			
			// aapt resource value: 0x7f130017
			public static int abc_searchview_description_voice = 2131820567;
			
			// aapt resource value: 0x7f130012
			public static int abc_search_hint = 2131820562;
			
			// aapt resource value: 0x7f130018
			public static int abc_shareactionprovider_share_with = 2131820568;
			
			// aapt resource value: 0x7f130019
			public static int abc_shareactionprovider_share_with_application = 2131820569;
			
			// aapt resource value: 0x7f13001a
			public static int abc_toolbar_collapse_description = 2131820570;
			
			// aapt resource value: 0x7f13001b
			public static int androidx_startup = 2131820571;
			
			// aapt resource value: 0x7f13001d
			public static int appbar_scrolling_view_behavior = 2131820573;
			
			// aapt resource value: 0x7f13001c
			public static int app_name = 2131820572;
			
			// aapt resource value: 0x7f13001f
			public static int bottomsheet_action_collapse = 2131820575;
			
			// aapt resource value: 0x7f130020
			public static int bottomsheet_action_expand = 2131820576;
			
			// aapt resource value: 0x7f130021
			public static int bottomsheet_action_expand_halfway = 2131820577;
			
			// aapt resource value: 0x7f130022
			public static int bottomsheet_drag_handle_clicked = 2131820578;
			
			// aapt resource value: 0x7f130023
			public static int bottomsheet_drag_handle_content_description = 2131820579;
			
			// aapt resource value: 0x7f13001e
			public static int bottom_sheet_behavior = 2131820574;
			
			// aapt resource value: 0x7f130024
			public static int call_notification_answer_action = 2131820580;
			
			// aapt resource value: 0x7f130025
			public static int call_notification_answer_video_action = 2131820581;
			
			// aapt resource value: 0x7f130026
			public static int call_notification_decline_action = 2131820582;
			
			// aapt resource value: 0x7f130027
			public static int call_notification_hang_up_action = 2131820583;
			
			// aapt resource value: 0x7f130028
			public static int call_notification_incoming_text = 2131820584;
			
			// aapt resource value: 0x7f130029
			public static int call_notification_ongoing_text = 2131820585;
			
			// aapt resource value: 0x7f13002a
			public static int call_notification_screening_text = 2131820586;
			
			// aapt resource value: 0x7f13002b
			public static int character_counter_content_description = 2131820587;
			
			// aapt resource value: 0x7f13002c
			public static int character_counter_overflowed_content_description = 2131820588;
			
			// aapt resource value: 0x7f13002d
			public static int character_counter_pattern = 2131820589;
			
			// aapt resource value: 0x7f13002e
			public static int clear_text_end_icon_content_description = 2131820590;
			
			// aapt resource value: 0x7f13002f
			public static int confirm_device_credential_password = 2131820591;
			
			// aapt resource value: 0x7f130030
			public static int copy = 2131820592;
			
			// aapt resource value: 0x7f130031
			public static int copy_toast_msg = 2131820593;
			
			// aapt resource value: 0x7f130032
			public static int default_error_msg = 2131820594;
			
			// aapt resource value: 0x7f130033
			public static int error_a11y_label = 2131820595;
			
			// aapt resource value: 0x7f130034
			public static int error_icon_content_description = 2131820596;
			
			// aapt resource value: 0x7f130035
			public static int expand_button_title = 2131820597;
			
			// aapt resource value: 0x7f130036
			public static int exposed_dropdown_menu_content_description = 2131820598;
			
			// aapt resource value: 0x7f130037
			public static int fab_transformation_scrim_behavior = 2131820599;
			
			// aapt resource value: 0x7f130038
			public static int fab_transformation_sheet_behavior = 2131820600;
			
			// aapt resource value: 0x7f130039
			public static int fallback_menu_item_copy_link = 2131820601;
			
			// aapt resource value: 0x7f13003a
			public static int fallback_menu_item_open_in_browser = 2131820602;
			
			// aapt resource value: 0x7f13003b
			public static int fallback_menu_item_share_link = 2131820603;
			
			// aapt resource value: 0x7f13003c
			public static int fingerprint_dialog_touch_sensor = 2131820604;
			
			// aapt resource value: 0x7f13003d
			public static int fingerprint_error_hw_not_available = 2131820605;
			
			// aapt resource value: 0x7f13003e
			public static int fingerprint_error_hw_not_present = 2131820606;
			
			// aapt resource value: 0x7f13003f
			public static int fingerprint_error_lockout = 2131820607;
			
			// aapt resource value: 0x7f130040
			public static int fingerprint_error_no_fingerprints = 2131820608;
			
			// aapt resource value: 0x7f130041
			public static int fingerprint_error_user_canceled = 2131820609;
			
			// aapt resource value: 0x7f130042
			public static int fingerprint_not_recognized = 2131820610;
			
			// aapt resource value: 0x7f130043
			public static int freshchat_activity_title_article_detail = 2131820611;
			
			// aapt resource value: 0x7f130044
			public static int freshchat_activity_title_article_list = 2131820612;
			
			// aapt resource value: 0x7f130045
			public static int freshchat_activity_title_category_list = 2131820613;
			
			// aapt resource value: 0x7f130046
			public static int freshchat_activity_title_channel_list = 2131820614;
			
			// aapt resource value: 0x7f130047
			public static int freshchat_all_members_away_message = 2131820615;
			
			// aapt resource value: 0x7f130048
			public static int freshchat_attachment_cancel_button = 2131820616;
			
			// aapt resource value: 0x7f130049
			public static int freshchat_attachment_download_button = 2131820617;
			
			// aapt resource value: 0x7f13004a
			public static int freshchat_attachment_okay_button = 2131820618;
			
			// aapt resource value: 0x7f13004b
			public static int freshchat_attachment_send_button = 2131820619;
			
			// aapt resource value: 0x7f130054
			public static int freshchat_bottomsheet_no_seach_results = 2131820628;
			
			// aapt resource value: 0x7f130055
			public static int freshchat_bottomsheet_search_hint = 2131820629;
			
			// aapt resource value: 0x7f13004c
			public static int freshchat_bot_article_link_text = 2131820620;
			
			// aapt resource value: 0x7f13004d
			public static int freshchat_bot_calendar_date_select_message = 2131820621;
			
			// aapt resource value: 0x7f13004e
			public static int freshchat_bot_faq_feedback_success = 2131820622;
			
			// aapt resource value: 0x7f13004f
			public static int freshchat_bot_faq_feedback_title = 2131820623;
			
			// aapt resource value: 0x7f130050
			public static int freshchat_bot_feed_back_thanks_message = 2131820624;
			
			// aapt resource value: 0x7f130051
			public static int freshchat_bot_file_attachment = 2131820625;
			
			// aapt resource value: 0x7f130052
			public static int freshchat_bot_only_image_attachment = 2131820626;
			
			// aapt resource value: 0x7f130053
			public static int freshchat_bot_time_select_message = 2131820627;
			
			// aapt resource value: 0x7f130056
			public static int freshchat_calendar_cancel_booking_prompt_cancel = 2131820630;
			
			// aapt resource value: 0x7f130057
			public static int freshchat_calendar_cancel_booking_prompt_continue = 2131820631;
			
			// aapt resource value: 0x7f130058
			public static int freshchat_calendar_cancel_booking_prompt_message = 2131820632;
			
			// aapt resource value: 0x7f130059
			public static int freshchat_calendar_cancel_invite = 2131820633;
			
			// aapt resource value: 0x7f13005a
			public static int freshchat_calendar_cancel_invite_message = 2131820634;
			
			// aapt resource value: 0x7f13005b
			public static int freshchat_calendar_change_slot = 2131820635;
			
			// aapt resource value: 0x7f13005c
			public static int freshchat_calendar_confirm = 2131820636;
			
			// aapt resource value: 0x7f13005d
			public static int freshchat_calendar_duration = 2131820637;
			
			// aapt resource value: 0x7f13005e
			public static int freshchat_calendar_duration_place_holder = 2131820638;
			
			// aapt resource value: 0x7f13005f
			public static int freshchat_calendar_email_hint = 2131820639;
			
			// aapt resource value: 0x7f130060
			public static int freshchat_calendar_email_request_desc = 2131820640;
			
			// aapt resource value: 0x7f130061
			public static int freshchat_calendar_error_encountered = 2131820641;
			
			// aapt resource value: 0x7f130062
			public static int freshchat_calendar_find_slot = 2131820642;
			
			// aapt resource value: 0x7f130063
			public static int freshchat_calendar_invite_awaiting_confirmation = 2131820643;
			
			// aapt resource value: 0x7f130064
			public static int freshchat_calendar_meeting_banner_view_btn = 2131820644;
			
			// aapt resource value: 0x7f130065
			public static int freshchat_calendar_meeting_state_failed = 2131820645;
			
			// aapt resource value: 0x7f130066
			public static int freshchat_calendar_meeting_state_pending = 2131820646;
			
			// aapt resource value: 0x7f130067
			public static int freshchat_calendar_meeting_state_scheduled = 2131820647;
			
			// aapt resource value: 0x7f130068
			public static int freshchat_calendar_meeting_with_our_team = 2131820648;
			
			// aapt resource value: 0x7f130069
			public static int freshchat_calendar_next = 2131820649;
			
			// aapt resource value: 0x7f13006b
			public static int freshchat_calendar_not_interested = 2131820651;
			
			// aapt resource value: 0x7f13006a
			public static int freshchat_calendar_no_timeslots_found = 2131820650;
			
			// aapt resource value: 0x7f13006c
			public static int freshchat_calendar_part_of_day_afternoon = 2131820652;
			
			// aapt resource value: 0x7f13006d
			public static int freshchat_calendar_part_of_day_evening = 2131820653;
			
			// aapt resource value: 0x7f13006e
			public static int freshchat_calendar_part_of_day_morning = 2131820654;
			
			// aapt resource value: 0x7f13006f
			public static int freshchat_calendar_part_of_day_night = 2131820655;
			
			// aapt resource value: 0x7f130070
			public static int freshchat_calendar_show_more_time_slots = 2131820656;
			
			// aapt resource value: 0x7f130071
			public static int freshchat_calendar_timeslots_retry = 2131820657;
			
			// aapt resource value: 0x7f130072
			public static int freshchat_calendar_title = 2131820658;
			
			// aapt resource value: 0x7f130073
			public static int freshchat_calendar_today = 2131820659;

			// aapt resource value: 0x7f130074
			public static int freshchat_calendar_tomorrow = 2131820660;

			// aapt resource value: 0x7f130075
			public static int freshchat_campaign_notification_channel_name = 2131820661;
			
			// aapt resource value: 0x7f130076
			public static int freshchat_carousel_card_default_callback_btn_text = 2131820662;
			
			// aapt resource value: 0x7f130077
			public static int freshchat_carousel_card_default_view_btn_text = 2131820663;
			
			// aapt resource value: 0x7f130078
			public static int freshchat_carousel_card_selected_text = 2131820664;
			
			// aapt resource value: 0x7f130079
			public static int freshchat_carousel_default_preview_text = 2131820665;
			
			// aapt resource value: 0x7f13007a
			public static int freshchat_channel_disabled = 2131820666;
			
			// aapt resource value: 0x7f13007b
			public static int freshchat_channel_list_empty = 2131820667;
			
			// aapt resource value: 0x7f13007c
			public static int freshchat_character_limit_message = 2131820668;
			
			// aapt resource value: 0x7f13007d
			public static int freshchat_chat_calendar_date_format = 2131820669;
			
			// aapt resource value: 0x7f13007e
			public static int freshchat_chat_calendar_timeslot_format = 2131820670;
			
			// aapt resource value: 0x7f13007f
			public static int freshchat_chat_camera_permissions_granted = 2131820671;
			
			// aapt resource value: 0x7f130080
			public static int freshchat_chat_camera_permissions_not_granted = 2131820672;
			
			// aapt resource value: 0x7f130081
			public static int freshchat_chat_camera_permissions_rationale = 2131820673;
			
			// aapt resource value: 0x7f130082
			public static int freshchat_chat_capture_from_camera = 2131820674;
			
			// aapt resource value: 0x7f130083
			public static int freshchat_chat_deeplink = 2131820675;
			
			// aapt resource value: 0x7f130084
			public static int freshchat_chat_deeplink_faq = 2131820676;
			
			// aapt resource value: 0x7f130085
			public static int freshchat_chat_message_composer_hint = 2131820677;
			
			// aapt resource value: 0x7f130086
			public static int freshchat_chat_message_time_other_year = 2131820678;
			
			// aapt resource value: 0x7f130087
			public static int freshchat_chat_message_time_this_year_long = 2131820679;
			
			// aapt resource value: 0x7f130088
			public static int freshchat_chat_message_time_this_year_short = 2131820680;
			
			// aapt resource value: 0x7f130089
			public static int freshchat_chat_message_time_today = 2131820681;
			
			// aapt resource value: 0x7f13008a
			public static int freshchat_chat_rating_submit = 2131820682;
			
			// aapt resource value: 0x7f13008b
			public static int freshchat_chat_resolution_confirmation_prompt = 2131820683;
			
			// aapt resource value: 0x7f13008c
			public static int freshchat_chat_resolution_confirmation_prompt_negative = 2131820684;
			
			// aapt resource value: 0x7f13008d
			public static int freshchat_chat_resolution_confirmation_prompt_positive = 2131820685;
			
			// aapt resource value: 0x7f13008e
			public static int freshchat_chat_resolution_suggestions_prompt = 2131820686;
			
			// aapt resource value: 0x7f13008f
			public static int freshchat_chat_resolution_survey_question = 2131820687;
			
			// aapt resource value: 0x7f130090
			public static int freshchat_chat_resolution_user_comments_hint = 2131820688;
			
			// aapt resource value: 0x7f130091
			public static int freshchat_chat_select_file = 2131820689;
			
			// aapt resource value: 0x7f130092
			public static int freshchat_chat_select_from_gallery = 2131820690;
			
			// aapt resource value: 0x7f130093
			public static int freshchat_chat_unknown_content_type = 2131820691;
			
			// aapt resource value: 0x7f130094
			public static int freshchat_chat_voice_messaging_audio_recording_permission_rationale = 2131820692;
			
			// aapt resource value: 0x7f130095
			public static int freshchat_chat_voice_messaging_permissions_granted = 2131820693;
			
			// aapt resource value: 0x7f130096
			public static int freshchat_chat_voice_messaging_permissions_not_granted = 2131820694;
			
			// aapt resource value: 0x7f130097
			public static int freshchat_chat_voice_messaging_permissions_rationale = 2131820695;
			
			// aapt resource value: 0x7f130098
			public static int freshchat_chat_voice_messaging_write_storage_permission_rationale = 2131820696;
			
			// aapt resource value: 0x7f130099
			public static int freshchat_check_internet_connection = 2131820697;
			
			// aapt resource value: 0x7f13009a
			public static int freshchat_comment_feedback_hint = 2131820698;
			
			// aapt resource value: 0x7f13009b
			public static int freshchat_contact_us = 2131820699;
			
			// aapt resource value: 0x7f13009c
			public static int freshchat_content_description_attach_file_image = 2131820700;
			
			// aapt resource value: 0x7f13009d
			public static int freshchat_content_description_attach_picture = 2131820701;
			
			// aapt resource value: 0x7f13009e
			public static int freshchat_content_description_hide_original_content = 2131820702;
			
			// aapt resource value: 0x7f13009f
			public static int freshchat_content_description_send_message = 2131820703;
			
			// aapt resource value: 0x7f1300a0
			public static int freshchat_content_description_send_voice_message = 2131820704;
			
			// aapt resource value: 0x7f1300a1
			public static int freshchat_content_description_show_original_content = 2131820705;
			
			// aapt resource value: 0x7f1300a2
			public static int freshchat_content_description_upload_status = 2131820706;
			
			// aapt resource value: 0x7f1300a3
			public static int freshchat_content_description_upload_status_success = 2131820707;
			
			// aapt resource value: 0x7f1300a4
			public static int freshchat_conversation_notification_channel_name = 2131820708;
			
			// aapt resource value: 0x7f1300a6
			public static int freshchat_country_code_title = 2131820710;
			
			// aapt resource value: 0x7f1300a5
			public static int freshchat_count_tracker_count_text = 2131820709;
			
			// aapt resource value: 0x7f1300a7
			public static int freshchat_currently_replying_in_2_hours = 2131820711;
			
			// aapt resource value: 0x7f1300a9
			public static int freshchat_currently_replying_in_an_hour = 2131820713;
			
			// aapt resource value: 0x7f1300a8
			public static int freshchat_currently_replying_in_a_minute = 2131820712;
			
			// aapt resource value: 0x7f1300aa
			public static int freshchat_currently_replying_in_few_hours = 2131820714;
			
			// aapt resource value: 0x7f1300ab
			public static int freshchat_currently_replying_in_x_minutes = 2131820715;
			
			// aapt resource value: 0x7f1300ac
			public static int freshchat_default_agent_name = 2131820716;
			
			// aapt resource value: 0x7f1300ad
			public static int freshchat_default_country_code = 2131820717;
			
			// aapt resource value: 0x7f1300ae
			public static int freshchat_deselect_all = 2131820718;
			
			// aapt resource value: 0x7f1300af
			public static int freshchat_drop_down_hint_text = 2131820719;
			
			// aapt resource value: 0x7f1300b0
			public static int freshchat_error_file_pending_status = 2131820720;
			
			// aapt resource value: 0x7f1300b1
			public static int freshchat_error_message_account_not_active = 2131820721;
			
			// aapt resource value: 0x7f1300b2
			public static int freshchat_error_message_failed_to_launch_support_section = 2131820722;
			
			// aapt resource value: 0x7f1300b3
			public static int freshchat_error_message_faq_section_not_enabled = 2131820723;
			
			// aapt resource value: 0x7f1300b4
			public static int freshchat_error_message_inbox_section_not_enabled = 2131820724;
			
			// aapt resource value: 0x7f1300b5
			public static int freshchat_error_message_init_not_completed = 2131820725;
			
			// aapt resource value: 0x7f1300b6
			public static int freshchat_error_message_init_not_completed_method_name_placeholder = 2131820726;
			
			// aapt resource value: 0x7f1300b7
			public static int freshchat_error_message_not_connected_to_internet = 2131820727;
			
			// aapt resource value: 0x7f1300b8
			public static int freshchat_error_message_token_failed = 2131820728;
			
			// aapt resource value: 0x7f1300ba
			public static int freshchat_error_no_matching_faqs_found = 2131820730;
			
			// aapt resource value: 0x7f1300b9
			public static int freshchat_error_no_matching_faq_categories_found = 2131820729;
			
			// aapt resource value: 0x7f1300bb
			public static int freshchat_error_send_message_when_no_internet = 2131820731;
			
			// aapt resource value: 0x7f1300bc
			public static int freshchat_error_was_encountered = 2131820732;
			
			// aapt resource value: 0x7f1300c8
			public static int freshchat_faqs_reload_and_redirect = 2131820744;
			
			// aapt resource value: 0x7f1300bd
			public static int freshchat_faq_downvote = 2131820733;
			
			// aapt resource value: 0x7f1300be
			public static int freshchat_faq_failed_to_load = 2131820734;
			
			// aapt resource value: 0x7f1300bf
			public static int freshchat_faq_list_empty = 2131820735;
			
			// aapt resource value: 0x7f1300c0
			public static int freshchat_faq_name_placeholder = 2131820736;
			
			// aapt resource value: 0x7f1300c1
			public static int freshchat_faq_not_helpful_contact_us = 2131820737;
			
			// aapt resource value: 0x7f1300c2
			public static int freshchat_faq_rich_media_content_cannot_be_displayed = 2131820738;
			
			// aapt resource value: 0x7f1300c3
			public static int freshchat_faq_search_query_hint = 2131820739;
			
			// aapt resource value: 0x7f1300c4
			public static int freshchat_faq_upvote = 2131820740;
			
			// aapt resource value: 0x7f1300c5
			public static int freshchat_faq_video_loading = 2131820741;
			
			// aapt resource value: 0x7f1300c6
			public static int freshchat_faq_vote_successful = 2131820742;
			
			// aapt resource value: 0x7f1300c7
			public static int freshchat_faq_voting_prompt = 2131820743;
			
			// aapt resource value: 0x7f1300c9
			public static int freshchat_feedback_failure_message = 2131820745;
			
			// aapt resource value: 0x7f1300ca
			public static int freshchat_file_not_supported_message = 2131820746;
			
			// aapt resource value: 0x7f1300cb
			public static int freshchat_file_provider_authority = 2131820747;
			
			// aapt resource value: 0x7f1300cc
			public static int freshchat_file_size_exceeded_message = 2131820748;
			
			// aapt resource value: 0x7f1300cd
			public static int freshchat_file_status_scan_malware_found_alert_msg = 2131820749;
			
			// aapt resource value: 0x7f1300ce
			public static int freshchat_file_status_scan_pending_alert_msg = 2131820750;
			
			// aapt resource value: 0x7f1300cf
			public static int freshchat_input_email_hint = 2131820751;
			
			// aapt resource value: 0x7f1300d0
			public static int freshchat_input_invalid_email = 2131820752;
			
			// aapt resource value: 0x7f1300d1
			public static int freshchat_input_invalid_number = 2131820753;
			
			// aapt resource value: 0x7f1300d2
			public static int freshchat_input_invalid_phone_number = 2131820754;
			
			// aapt resource value: 0x7f1300d3
			public static int freshchat_input_number_hint = 2131820755;
			
			// aapt resource value: 0x7f1300d4
			public static int freshchat_input_otp_hint = 2131820756;
			
			// aapt resource value: 0x7f1300d5
			public static int freshchat_input_phone_number_hint = 2131820757;
			
			// aapt resource value: 0x7f1300d6
			public static int freshchat_kb = 2131820758;
			
			// aapt resource value: 0x7f1300d7
			public static int freshchat_less_than_1 = 2131820759;
			
			// aapt resource value: 0x7f1300d8
			public static int freshchat_loading = 2131820760;
			
			// aapt resource value: 0x7f1300d9
			public static int freshchat_loading_more_messages = 2131820761;
			
			// aapt resource value: 0x7f1300da
			public static int freshchat_loading_more_messages_failed = 2131820762;
			
			// aapt resource value: 0x7f1300db
			public static int freshchat_mb = 2131820763;
			
			// aapt resource value: 0x7f1300dc
			public static int freshchat_menu_item_contact_us = 2131820764;
			
			// aapt resource value: 0x7f1300dd
			public static int freshchat_menu_item_quick_actions = 2131820765;
			
			// aapt resource value: 0x7f1300de
			public static int freshchat_menu_item_search_faqs = 2131820766;
			
			// aapt resource value: 0x7f1300df
			public static int freshchat_menu_item_toggle_speaker = 2131820767;
			
			// aapt resource value: 0x7f1300e0
			public static int freshchat_message_content_copied_to_clipboard = 2131820768;
			
			// aapt resource value: 0x7f1300e1
			public static int freshchat_message_sending_failed = 2131820769;
			
			// aapt resource value: 0x7f1300e2
			public static int freshchat_minimum_search_criteria = 2131820770;
			
			// aapt resource value: 0x7f1300e3
			public static int freshchat_multi_select_button_hint_text = 2131820771;
			
			// aapt resource value: 0x7f1300e4
			public static int freshchat_multi_select_drop_down_hint_text = 2131820772;
			
			// aapt resource value: 0x7f1300e5
			public static int freshchat_new_messages = 2131820773;
			
			// aapt resource value: 0x7f1300e6
			public static int freshchat_no = 2131820774;
			
			// aapt resource value: 0x7f1300e7
			public static int freshchat_no_articles_found = 2131820775;
			
			// aapt resource value: 0x7f1300e8
			public static int freshchat_no_connection = 2131820776;
			
			// aapt resource value: 0x7f1300eb
			public static int freshchat_no_faqs = 2131820779;
			
			// aapt resource value: 0x7f1300e9
			public static int freshchat_no_faq_categories = 2131820777;
			
			// aapt resource value: 0x7f1300ea
			public static int freshchat_no_faq_found = 2131820778;
			
			// aapt resource value: 0x7f1300ec
			public static int freshchat_opinion_poll_select = 2131820780;
			
			// aapt resource value: 0x7f1300ed
			public static int freshchat_original_message_title = 2131820781;
			
			// aapt resource value: 0x7f1300ee
			public static int freshchat_pagination_error_with_retry = 2131820782;
			
			// aapt resource value: 0x7f1300ef
			public static int freshchat_placeholder_app_name = 2131820783;
			
			// aapt resource value: 0x7f1300f0
			public static int freshchat_placeholder_minutes = 2131820784;
			
			// aapt resource value: 0x7f1300f1
			public static int freshchat_promotional_message_notification_title = 2131820785;
			
			// aapt resource value: 0x7f1300f2
			public static int freshchat_rating_feedback_rate_us = 2131820786;
			
			// aapt resource value: 0x7f1300f3
			public static int freshchat_resend_otp_placeholder = 2131820787;
			
			// aapt resource value: 0x7f1300f4
			public static int freshchat_resend_otp_timer_placeholder = 2131820788;
			
			// aapt resource value: 0x7f1300f5
			public static int freshchat_resend_otp_with_timer = 2131820789;
			
			// aapt resource value: 0x7f1300f6
			public static int freshchat_retry = 2131820790;
			
			// aapt resource value: 0x7f1300f8
			public static int freshchat_selected_counter = 2131820792;
			
			// aapt resource value: 0x7f1300f7
			public static int freshchat_select_all = 2131820791;
			
			// aapt resource value: 0x7f1300f9
			public static int freshchat_speaker_phone_off = 2131820793;
			
			// aapt resource value: 0x7f1300fa
			public static int freshchat_speaker_phone_on = 2131820794;
			
			// aapt resource value: 0x7f1300fb
			public static int freshchat_spinner_text = 2131820795;
			
			// aapt resource value: 0x7f1300fc
			public static int freshchat_submit_btn_text = 2131820796;
			
			// aapt resource value: 0x7f1300fd
			public static int freshchat_support_message_notification_title = 2131820797;
			
			// aapt resource value: 0x7f1300fe
			public static int freshchat_typically_replies_within_2_hours = 2131820798;
			
			// aapt resource value: 0x7f130100
			public static int freshchat_typically_replies_within_an_hour = 2131820800;
			
			// aapt resource value: 0x7f1300ff
			public static int freshchat_typically_replies_within_a_minute = 2131820799;
			
			// aapt resource value: 0x7f130101
			public static int freshchat_typically_replies_within_few_hours = 2131820801;
			
			// aapt resource value: 0x7f130102
			public static int freshchat_typically_replies_within_x_minutes = 2131820802;
			
			// aapt resource value: 0x7f130103
			public static int freshchat_unable_to_attach = 2131820803;
			
			// aapt resource value: 0x7f130104
			public static int freshchat_unknown_message_fragment = 2131820804;
			
			// aapt resource value: 0x7f130105
			public static int freshchat_view_text = 2131820805;
			
			// aapt resource value: 0x7f130106
			public static int freshchat_voice_message_preview = 2131820806;
			
			// aapt resource value: 0x7f130107
			public static int freshchat_voice_message_preview_duration_tag = 2131820807;
			
			// aapt resource value: 0x7f130108
			public static int freshchat_voice_message_too_long = 2131820808;
			
			// aapt resource value: 0x7f130109
			public static int freshchat_voice_message_too_short = 2131820809;
			
			// aapt resource value: 0x7f13010a
			public static int freshchat_xiaomi_auto_start_prompt_message = 2131820810;
			
			// aapt resource value: 0x7f13010b
			public static int freshchat_xiaomi_auto_start_prompt_negative = 2131820811;
			
			// aapt resource value: 0x7f13010c
			public static int freshchat_xiaomi_auto_start_prompt_positive = 2131820812;
			
			// aapt resource value: 0x7f13010d
			public static int freshchat_yes = 2131820813;
			
			// aapt resource value: 0x7f13010e
			public static int generic_error_no_device_credential = 2131820814;
			
			// aapt resource value: 0x7f13010f
			public static int generic_error_no_keyguard = 2131820815;
			
			// aapt resource value: 0x7f130110
			public static int generic_error_user_canceled = 2131820816;
			
			// aapt resource value: 0x7f130111
			public static int hello = 2131820817;
			
			// aapt resource value: 0x7f130112
			public static int hide_bottom_view_on_scroll_behavior = 2131820818;
			
			// aapt resource value: 0x7f130113
			public static int icon_content_description = 2131820819;
			
			// aapt resource value: 0x7f130114
			public static int item_view_role_description = 2131820820;
			
			// aapt resource value: 0x7f130115
			public static int m3_exceed_max_badge_text_suffix = 2131820821;
			
			// aapt resource value: 0x7f130116
			public static int m3_ref_typeface_brand_medium = 2131820822;
			
			// aapt resource value: 0x7f130117
			public static int m3_ref_typeface_brand_regular = 2131820823;
			
			// aapt resource value: 0x7f130118
			public static int m3_ref_typeface_plain_medium = 2131820824;
			
			// aapt resource value: 0x7f130119
			public static int m3_ref_typeface_plain_regular = 2131820825;
			
			// aapt resource value: 0x7f13011a
			public static int m3_sys_motion_easing_emphasized = 2131820826;
			
			// aapt resource value: 0x7f13011b
			public static int m3_sys_motion_easing_emphasized_accelerate = 2131820827;
			
			// aapt resource value: 0x7f13011c
			public static int m3_sys_motion_easing_emphasized_decelerate = 2131820828;
			
			// aapt resource value: 0x7f13011d
			public static int m3_sys_motion_easing_emphasized_path_data = 2131820829;
			
			// aapt resource value: 0x7f13011e
			public static int m3_sys_motion_easing_legacy = 2131820830;
			
			// aapt resource value: 0x7f13011f
			public static int m3_sys_motion_easing_legacy_accelerate = 2131820831;
			
			// aapt resource value: 0x7f130120
			public static int m3_sys_motion_easing_legacy_decelerate = 2131820832;
			
			// aapt resource value: 0x7f130121
			public static int m3_sys_motion_easing_linear = 2131820833;
			
			// aapt resource value: 0x7f130122
			public static int m3_sys_motion_easing_standard = 2131820834;
			
			// aapt resource value: 0x7f130123
			public static int m3_sys_motion_easing_standard_accelerate = 2131820835;
			
			// aapt resource value: 0x7f130124
			public static int m3_sys_motion_easing_standard_decelerate = 2131820836;
			
			// aapt resource value: 0x7f130125
			public static int material_clock_display_divider = 2131820837;
			
			// aapt resource value: 0x7f130126
			public static int material_clock_toggle_content_description = 2131820838;
			
			// aapt resource value: 0x7f130127
			public static int material_hour_24h_suffix = 2131820839;
			
			// aapt resource value: 0x7f130128
			public static int material_hour_selection = 2131820840;
			
			// aapt resource value: 0x7f130129
			public static int material_hour_suffix = 2131820841;
			
			// aapt resource value: 0x7f13012a
			public static int material_minute_selection = 2131820842;
			
			// aapt resource value: 0x7f13012b
			public static int material_minute_suffix = 2131820843;
			
			// aapt resource value: 0x7f13012c
			public static int material_motion_easing_accelerated = 2131820844;
			
			// aapt resource value: 0x7f13012d
			public static int material_motion_easing_decelerated = 2131820845;
			
			// aapt resource value: 0x7f13012e
			public static int material_motion_easing_emphasized = 2131820846;
			
			// aapt resource value: 0x7f13012f
			public static int material_motion_easing_linear = 2131820847;
			
			// aapt resource value: 0x7f130130
			public static int material_motion_easing_standard = 2131820848;
			
			// aapt resource value: 0x7f130131
			public static int material_slider_range_end = 2131820849;
			
			// aapt resource value: 0x7f130132
			public static int material_slider_range_start = 2131820850;
			
			// aapt resource value: 0x7f130133
			public static int material_slider_value = 2131820851;
			
			// aapt resource value: 0x7f130134
			public static int material_timepicker_am = 2131820852;
			
			// aapt resource value: 0x7f130135
			public static int material_timepicker_clock_mode_description = 2131820853;
			
			// aapt resource value: 0x7f130136
			public static int material_timepicker_hour = 2131820854;
			
			// aapt resource value: 0x7f130137
			public static int material_timepicker_minute = 2131820855;
			
			// aapt resource value: 0x7f130138
			public static int material_timepicker_pm = 2131820856;
			
			// aapt resource value: 0x7f130139
			public static int material_timepicker_select_time = 2131820857;
			
			// aapt resource value: 0x7f13013a
			public static int material_timepicker_text_input_mode_description = 2131820858;
			
			// aapt resource value: 0x7f13013b
			public static int mtrl_badge_numberless_content_description = 2131820859;
			
			// aapt resource value: 0x7f13013c
			public static int mtrl_checkbox_button_icon_path_checked = 2131820860;
			
			// aapt resource value: 0x7f13013d
			public static int mtrl_checkbox_button_icon_path_group_name = 2131820861;
			
			// aapt resource value: 0x7f13013e
			public static int mtrl_checkbox_button_icon_path_indeterminate = 2131820862;
			
			// aapt resource value: 0x7f13013f
			public static int mtrl_checkbox_button_icon_path_name = 2131820863;
			
			// aapt resource value: 0x7f130140
			public static int mtrl_checkbox_button_path_checked = 2131820864;
			
			// aapt resource value: 0x7f130141
			public static int mtrl_checkbox_button_path_group_name = 2131820865;
			
			// aapt resource value: 0x7f130142
			public static int mtrl_checkbox_button_path_name = 2131820866;
			
			// aapt resource value: 0x7f130143
			public static int mtrl_checkbox_button_path_unchecked = 2131820867;
			
			// aapt resource value: 0x7f130144
			public static int mtrl_checkbox_state_description_checked = 2131820868;
			
			// aapt resource value: 0x7f130145
			public static int mtrl_checkbox_state_description_indeterminate = 2131820869;
			
			// aapt resource value: 0x7f130146
			public static int mtrl_checkbox_state_description_unchecked = 2131820870;
			
			// aapt resource value: 0x7f130147
			public static int mtrl_chip_close_icon_content_description = 2131820871;
			
			// aapt resource value: 0x7f130148
			public static int mtrl_exceed_max_badge_number_content_description = 2131820872;
			
			// aapt resource value: 0x7f130149
			public static int mtrl_exceed_max_badge_number_suffix = 2131820873;
			
			// aapt resource value: 0x7f13014a
			public static int mtrl_picker_a11y_next_month = 2131820874;
			
			// aapt resource value: 0x7f13014b
			public static int mtrl_picker_a11y_prev_month = 2131820875;
			
			// aapt resource value: 0x7f13014c
			public static int mtrl_picker_announce_current_range_selection = 2131820876;
			
			// aapt resource value: 0x7f13014d
			public static int mtrl_picker_announce_current_selection = 2131820877;
			
			// aapt resource value: 0x7f13014e
			public static int mtrl_picker_announce_current_selection_none = 2131820878;
			
			// aapt resource value: 0x7f13014f
			public static int mtrl_picker_cancel = 2131820879;
			
			// aapt resource value: 0x7f130150
			public static int mtrl_picker_confirm = 2131820880;
			
			// aapt resource value: 0x7f130151
			public static int mtrl_picker_date_header_selected = 2131820881;
			
			// aapt resource value: 0x7f130152
			public static int mtrl_picker_date_header_title = 2131820882;
			
			// aapt resource value: 0x7f130153
			public static int mtrl_picker_date_header_unselected = 2131820883;
			
			// aapt resource value: 0x7f130154
			public static int mtrl_picker_day_of_week_column_header = 2131820884;
			
			// aapt resource value: 0x7f130155
			public static int mtrl_picker_end_date_description = 2131820885;
			
			// aapt resource value: 0x7f130156
			public static int mtrl_picker_invalid_format = 2131820886;
			
			// aapt resource value: 0x7f130157
			public static int mtrl_picker_invalid_format_example = 2131820887;
			
			// aapt resource value: 0x7f130158
			public static int mtrl_picker_invalid_format_use = 2131820888;
			
			// aapt resource value: 0x7f130159
			public static int mtrl_picker_invalid_range = 2131820889;
			
			// aapt resource value: 0x7f13015a
			public static int mtrl_picker_navigate_to_current_year_description = 2131820890;
			
			// aapt resource value: 0x7f13015b
			public static int mtrl_picker_navigate_to_year_description = 2131820891;
			
			// aapt resource value: 0x7f13015c
			public static int mtrl_picker_out_of_range = 2131820892;
			
			// aapt resource value: 0x7f13015d
			public static int mtrl_picker_range_header_only_end_selected = 2131820893;
			
			// aapt resource value: 0x7f13015e
			public static int mtrl_picker_range_header_only_start_selected = 2131820894;
			
			// aapt resource value: 0x7f13015f
			public static int mtrl_picker_range_header_selected = 2131820895;
			
			// aapt resource value: 0x7f130160
			public static int mtrl_picker_range_header_title = 2131820896;
			
			// aapt resource value: 0x7f130161
			public static int mtrl_picker_range_header_unselected = 2131820897;
			
			// aapt resource value: 0x7f130162
			public static int mtrl_picker_save = 2131820898;
			
			// aapt resource value: 0x7f130163
			public static int mtrl_picker_start_date_description = 2131820899;
			
			// aapt resource value: 0x7f130164
			public static int mtrl_picker_text_input_date_hint = 2131820900;
			
			// aapt resource value: 0x7f130165
			public static int mtrl_picker_text_input_date_range_end_hint = 2131820901;
			
			// aapt resource value: 0x7f130166
			public static int mtrl_picker_text_input_date_range_start_hint = 2131820902;
			
			// aapt resource value: 0x7f130167
			public static int mtrl_picker_text_input_day_abbr = 2131820903;
			
			// aapt resource value: 0x7f130168
			public static int mtrl_picker_text_input_month_abbr = 2131820904;
			
			// aapt resource value: 0x7f130169
			public static int mtrl_picker_text_input_year_abbr = 2131820905;
			
			// aapt resource value: 0x7f13016a
			public static int mtrl_picker_today_description = 2131820906;
			
			// aapt resource value: 0x7f13016b
			public static int mtrl_picker_toggle_to_calendar_input_mode = 2131820907;
			
			// aapt resource value: 0x7f13016c
			public static int mtrl_picker_toggle_to_day_selection = 2131820908;
			
			// aapt resource value: 0x7f13016d
			public static int mtrl_picker_toggle_to_text_input_mode = 2131820909;
			
			// aapt resource value: 0x7f13016e
			public static int mtrl_picker_toggle_to_year_selection = 2131820910;
			
			// aapt resource value: 0x7f13016f
			public static int mtrl_switch_thumb_group_name = 2131820911;
			
			// aapt resource value: 0x7f130170
			public static int mtrl_switch_thumb_path_checked = 2131820912;
			
			// aapt resource value: 0x7f130171
			public static int mtrl_switch_thumb_path_morphing = 2131820913;
			
			// aapt resource value: 0x7f130172
			public static int mtrl_switch_thumb_path_name = 2131820914;
			
			// aapt resource value: 0x7f130173
			public static int mtrl_switch_thumb_path_pressed = 2131820915;
			
			// aapt resource value: 0x7f130174
			public static int mtrl_switch_thumb_path_unchecked = 2131820916;
			
			// aapt resource value: 0x7f130175
			public static int mtrl_switch_track_decoration_path = 2131820917;
			
			// aapt resource value: 0x7f130176
			public static int mtrl_switch_track_path = 2131820918;
			
			// aapt resource value: 0x7f130177
			public static int mtrl_timepicker_cancel = 2131820919;
			
			// aapt resource value: 0x7f130178
			public static int mtrl_timepicker_confirm = 2131820920;
			
			// aapt resource value: 0x7f130179
			public static int not_set = 2131820921;
			
			// aapt resource value: 0x7f13017a
			public static int password_toggle_content_description = 2131820922;
			
			// aapt resource value: 0x7f13017b
			public static int path_password_eye = 2131820923;
			
			// aapt resource value: 0x7f13017c
			public static int path_password_eye_mask_strike_through = 2131820924;
			
			// aapt resource value: 0x7f13017d
			public static int path_password_eye_mask_visible = 2131820925;
			
			// aapt resource value: 0x7f13017e
			public static int path_password_strike_through = 2131820926;
			
			// aapt resource value: 0x7f13017f
			public static int preference_copied = 2131820927;
			
			// aapt resource value: 0x7f130181
			public static int searchbar_scrolling_view_behavior = 2131820929;
			
			// aapt resource value: 0x7f130182
			public static int searchview_clear_text_content_description = 2131820930;
			
			// aapt resource value: 0x7f130183
			public static int searchview_navigation_content_description = 2131820931;
			
			// aapt resource value: 0x7f130180
			public static int search_menu_title = 2131820928;
			
			// aapt resource value: 0x7f130184
			public static int side_sheet_accessibility_pane_title = 2131820932;
			
			// aapt resource value: 0x7f130185
			public static int side_sheet_behavior = 2131820933;
			
			// aapt resource value: 0x7f130186
			public static int signature_pad_caption_text = 2131820934;
			
			// aapt resource value: 0x7f130187
			public static int signature_pad_clear_label_text = 2131820935;
			
			// aapt resource value: 0x7f130188
			public static int signature_pad_prompt_text = 2131820936;
			
			// aapt resource value: 0x7f130189
			public static int status_bar_notification_info_overflow = 2131820937;
			
			// aapt resource value: 0x7f13018a
			public static int summary_collapsed_preference_list = 2131820938;
			
			// aapt resource value: 0x7f13018b
			public static int tools_label_duration = 2131820939;
			
			// aapt resource value: 0x7f13018c
			public static int v7_preference_off = 2131820940;
			
			// aapt resource value: 0x7f13018d
			public static int v7_preference_on = 2131820941;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
