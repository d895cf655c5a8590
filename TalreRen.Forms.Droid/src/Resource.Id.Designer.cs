#pragma warning disable 1591

namespace TalreRen.Forms.Droid {
	
	
	public partial class Resource {
		
		public partial class Id {
			
			public const int accelerate = 2131296274;
			
			public const int accessibility_action_clickable_span = 2131296275;
			
			public const int accessibility_custom_action_0 = 2131296276;
			
			public const int accessibility_custom_action_1 = 2131296277;
			
			public const int accessibility_custom_action_10 = 2131296278;
			
			public const int accessibility_custom_action_11 = 2131296279;
			
			public const int accessibility_custom_action_12 = 2131296280;
			
			public const int accessibility_custom_action_13 = 2131296281;
			
			public const int accessibility_custom_action_14 = 2131296282;
			
			public const int accessibility_custom_action_15 = 2131296283;
			
			public const int accessibility_custom_action_16 = 2131296284;
			
			public const int accessibility_custom_action_17 = 2131296285;
			
			public const int accessibility_custom_action_18 = 2131296286;
			
			public const int accessibility_custom_action_19 = 2131296287;
			
			public const int accessibility_custom_action_2 = 2131296288;
			
			public const int accessibility_custom_action_20 = 2131296289;
			
			public const int accessibility_custom_action_21 = 2131296290;
			
			public const int accessibility_custom_action_22 = 2131296291;
			
			public const int accessibility_custom_action_23 = 2131296292;
			
			public const int accessibility_custom_action_24 = 2131296293;
			
			public const int accessibility_custom_action_25 = 2131296294;
			
			public const int accessibility_custom_action_26 = 2131296295;
			
			public const int accessibility_custom_action_27 = 2131296296;
			
			public const int accessibility_custom_action_28 = 2131296297;
			
			public const int accessibility_custom_action_29 = 2131296298;
			
			public const int accessibility_custom_action_3 = 2131296299;
			
			public const int accessibility_custom_action_30 = 2131296300;
			
			public const int accessibility_custom_action_31 = 2131296301;
			
			public const int accessibility_custom_action_4 = 2131296302;
			
			public const int accessibility_custom_action_5 = 2131296303;
			
			public const int accessibility_custom_action_6 = 2131296304;
			
			public const int accessibility_custom_action_7 = 2131296305;
			
			public const int accessibility_custom_action_8 = 2131296306;
			
			public const int accessibility_custom_action_9 = 2131296307;
			
			public const int action0 = 2131296308;
			
			public const int actionDown = 2131296309;
			
			public const int actionDownUp = 2131296310;
			
			public const int actions = 2131296329;
			
			public const int actionUp = 2131296311;
			
			public const int action_bar = 2131296312;
			
			public const int action_bar_activity_content = 2131296313;
			
			public const int action_bar_container = 2131296314;
			
			public const int action_bar_root = 2131296315;
			
			public const int action_bar_spinner = 2131296316;
			
			public const int action_bar_subtitle = 2131296317;
			
			public const int action_bar_title = 2131296318;
			
			public const int action_container = 2131296319;
			
			public const int action_context_bar = 2131296320;
			
			public const int action_divider = 2131296321;
			
			public const int action_image = 2131296322;
			
			public const int action_menu_divider = 2131296323;
			
			public const int action_menu_presenter = 2131296324;
			
			public const int action_mode_bar = 2131296325;
			
			public const int action_mode_bar_stub = 2131296326;
			
			public const int action_mode_close_button = 2131296327;
			
			public const int action_text = 2131296328;
			
			public const int activity_chooser_view_content = 2131296330;
			
			public const int add = 2131296331;
			
			public const int adjacent = 2131296332;
			
			public const int adjust_height = 2131296333;
			
			public const int adjust_width = 2131296334;
			
			public const int alertTitle = 2131296335;
			
			public const int align = 2131296336;
			
			public const int aligned = 2131296337;
			
			public const int all = 2131296338;
			
			public const int allStates = 2131296339;
			
			public const int ALT = 2131296256;
			
			public const int always = 2131296340;
			
			public const int ALWAYS = 2131296257;
			
			public const int alwaysAllow = 2131296341;
			
			public const int alwaysDisallow = 2131296342;
			
			public const int androidx_window_activity_scope = 2131296343;
			
			public const int animateToEnd = 2131296344;
			
			public const int animateToStart = 2131296345;
			
			public const int anticipate = 2131296347;
			
			public const int antiClockwise = 2131296346;
			
			public const int arc = 2131296348;
			
			public const int asConfigured = 2131296349;
			
			public const int async = 2131296350;
			
			public const int attachment_alert_dialog_list_item_tv = 2131296351;
			
			public const int auto = 2131296352;
			
			public const int autoComplete = 2131296353;
			
			public const int autoCompleteToEnd = 2131296354;
			
			public const int autoCompleteToStart = 2131296355;
			
			public const int background_image = 2131296356;
			
			public const int ball = 2131296357;
			
			public const int balloon = 2131296358;
			
			public const int balloonOverlayView = 2131296359;
			
			public const int balloon_arrow = 2131296360;
			
			public const int balloon_card = 2131296361;
			
			public const int balloon_content = 2131296362;
			
			public const int balloon_text = 2131296363;
			
			public const int balloon_wrapper = 2131296364;
			
			public const int barrier = 2131296365;
			
			public const int baseline = 2131296366;
			
			public const int battery = 2131296367;
			
			public const int beginning = 2131296369;
			
			public const int beginOnFirstDraw = 2131296368;
			
			public const int bestChoice = 2131296370;
			
			public const int blocking = 2131296371;
			
			public const int botFeedBackThanksMessage = 2131296372;
			
			public const int bottom = 2131296375;
			
			public const int bottomBar = 2131296376;
			
			public const int bottomRight = 2131296377;
			
			public const int bottomtab_navarea = 2131296379;
			
			public const int bottomtab_tabbar = 2131296380;
			
			public const int bottomToTop = 2131296378;
			
			public const int BOTTOM_END = 2131296258;
			
			public const int BOTTOM_START = 2131296259;
			
			public const int bot_invalid_input_alert_layout = 2131296373;
			
			public const int bot_invalid_input_alert_text = 2131296374;
			
			public const int bounce = 2131296381;
			
			public const int bounceBoth = 2131296382;
			
			public const int bounceEnd = 2131296383;
			
			public const int bounceStart = 2131296384;
			
			public const int box = 2131296385;
			
			public const int browser_actions_header_text = 2131296386;
			
			public const int browser_actions_menu_items = 2131296389;
			
			public const int browser_actions_menu_item_icon = 2131296387;
			
			public const int browser_actions_menu_item_text = 2131296388;
			
			public const int browser_actions_menu_view = 2131296390;
			
			public const int buttonPanel = 2131296391;
			
			public const int cache_measures = 2131296392;
			
			public const int calendarModeButton = 2131296393;
			
			public const int calendarViewContainer = 2131296394;
			
			public const int calendarViewPicker = 2131296395;
			
			public const int callMeasure = 2131296396;
			
			public const int cameratexture = 2131296397;
			
			public const int cancelButton = 2131296398;
			
			public const int cancelbutton = 2131296401;
			
			public const int cancel_action = 2131296399;
			
			public const int cancel_button = 2131296400;
			
			public const int caption = 2131296402;
			
			public const int carryVelocity = 2131296403;
			
			public const int center = 2131296404;
			
			public const int centerCrop = 2131296405;
			
			public const int centerInside = 2131296406;
			
			public const int center_horizontal = 2131296407;
			
			public const int center_vertical = 2131296408;
			
			public const int chain = 2131296409;
			
			public const int chain2 = 2131296410;
			
			public const int chains = 2131296411;
			
			public const int checkbox = 2131296412;
			
			public const int @checked = 2131296413;
			
			public const int chronometer = 2131296414;
			
			public const int circle_center = 2131296415;
			
			public const int clearButton = 2131296416;
			
			public const int clear_label = 2131296417;
			
			public const int clear_text = 2131296418;
			
			public const int clip_horizontal = 2131296419;
			
			public const int clip_vertical = 2131296420;
			
			public const int clockwise = 2131296421;
			
			public const int closest = 2131296422;
			
			public const int collapseActionView = 2131296423;
			
			public const int compress = 2131296424;
			
			public const int confirm_button = 2131296425;
			
			public const int constraint = 2131296426;
			
			public const int container = 2131296427;
			
			public const int content = 2131296428;
			
			public const int contentFrame = 2131296429;
			
			public const int contentPanel = 2131296430;
			
			public const int contentview = 2131296431;
			
			public const int contiguous = 2131296432;
			
			public const int continuousVelocity = 2131296433;
			
			public const int coordinator = 2131296434;
			
			public const int cos = 2131296435;
			
			public const int counterclockwise = 2131296438;
			
			public const int counter_container = 2131296437;
			
			public const int count_textView = 2131296436;
			
			public const int cradle = 2131296439;
			
			public const int CTRL = 2131296260;
			
			public const int cupertino = 2131296440;
			
			public const int currentState = 2131296441;
			
			public const int custom = 2131296442;
			
			public const int customPanel = 2131296443;
			
			public const int cut = 2131296444;
			
			public const int dark = 2131296445;
			
			public const int date_picker_actions = 2131296446;
			
			public const int decelerate = 2131296447;
			
			public const int decelerateAndComplete = 2131296448;
			
			public const int decor_content_parent = 2131296449;
			
			public const int default_activity_button = 2131296450;
			
			public const int deltaRelative = 2131296451;
			
			public const int dependency_ordering = 2131296452;
			
			public const int design_bottom_sheet = 2131296453;
			
			public const int design_menu_item_action_area = 2131296454;
			
			public const int design_menu_item_action_area_stub = 2131296455;
			
			public const int design_menu_item_text = 2131296456;
			
			public const int design_navigation_view = 2131296457;
			
			public const int detail_fragment_container = 2131296458;
			
			public const int dialogClearButton = 2131296459;
			
			public const int dialogContainerLinearLayout = 2131296460;
			
			public const int dialogMessageTextView = 2131296461;
			
			public const int dialogSetButton = 2131296462;
			
			public const int dialogTitleTextView = 2131296463;
			
			public const int dialog_button = 2131296464;
			
			public const int dimensions = 2131296465;
			
			public const int direct = 2131296466;
			
			public const int disableHome = 2131296467;
			
			public const int disableIntraAutoTransition = 2131296468;
			
			public const int disablePostScroll = 2131296469;
			
			public const int disableScroll = 2131296470;
			
			public const int disjoint = 2131296471;
			
			public const int doneButton = 2131296472;
			
			public const int doubleCircle = 2131296473;
			
			public const int dragAnticlockwise = 2131296474;
			
			public const int dragClockwise = 2131296475;
			
			public const int dragDown = 2131296476;
			
			public const int dragEnd = 2131296477;
			
			public const int dragLeft = 2131296478;
			
			public const int dragRight = 2131296479;
			
			public const int dragStart = 2131296480;
			
			public const int dragUp = 2131296481;
			
			public const int drawer_layout = 2131296482;
			
			public const int drop_down_list_item_text = 2131296483;
			
			public const int dropdown_menu = 2131296484;
			
			public const int easeIn = 2131296485;
			
			public const int easeInOut = 2131296486;
			
			public const int easeOut = 2131296487;
			
			public const int east = 2131296488;
			
			public const int ecg = 2131296489;
			
			public const int edge = 2131296490;
			
			public const int editText = 2131296491;
			
			public const int edit_query = 2131296492;
			
			public const int edit_text_id = 2131296493;
			
			public const int elastic = 2131296494;
			
			public const int embed = 2131296495;
			
			public const int empty = 2131296496;
			
			public const int end = 2131296497;
			
			public const int endToStart = 2131296498;
			
			public const int end_padder = 2131296499;
			
			public const int enterAlways = 2131296500;
			
			public const int enterAlwaysCollapsed = 2131296501;
			
			public const int errorview = 2131296503;
			
			public const int error_console = 2131296502;
			
			public const int exitUntilCollapsed = 2131296504;
			
			public const int expanded_menu = 2131296506;
			
			public const int expand_activities_button = 2131296505;
			
			public const int fade = 2131296507;
			
			public const int faq_empty = 2131296508;
			
			public const int faq_empty_description = 2131296509;
			
			public const int faq_error = 2131296510;
			
			public const int faq_loading = 2131296511;
			
			public const int faq_no_internet = 2131296512;
			
			public const int faq_retry = 2131296513;
			
			public const int fill = 2131296514;
			
			public const int filled = 2131296517;
			
			public const int fill_horizontal = 2131296515;
			
			public const int fill_vertical = 2131296516;
			
			public const int fingerprint_description = 2131296518;
			
			public const int fingerprint_error = 2131296519;
			
			public const int fingerprint_icon = 2131296520;
			
			public const int fingerprint_subtitle = 2131296521;
			
			public const int fitCenter = 2131296522;
			
			public const int fitEnd = 2131296523;
			
			public const int fitStart = 2131296524;
			
			public const int fitToContents = 2131296525;
			
			public const int fitXY = 2131296526;
			
			public const int @fixed = 2131296527;
			
			public const int flip = 2131296528;
			
			public const int floating = 2131296529;
			
			public const int flyoutcontent_appbar = 2131296530;
			
			public const int footerview = 2131296531;
			
			public const int forever = 2131296532;
			
			public const int formCheckBoxButton = 2131296533;
			
			public const int formContentButton = 2131296534;
			
			public const int formfieldButton = 2131296538;
			
			public const int formListLayout = 2131296535;
			
			public const int formRadioButton = 2131296536;
			
			public const int formTextButton = 2131296537;
			
			public const int fragment_container_view_tag = 2131296539;
			
			public const int freschat_bottomsheet_clear_search_button = 2131296541;
			
			public const int freschat_bot_faq_item_root_layout = 2131296540;
			
			public const int freschat_calendar_no_timeslots_found_view = 2131296542;
			
			public const int freschat_calendar_something_went_wrong_label = 2131296543;
			
			public const int freshchat_activity_category_list_progressbar = 2131296545;
			
			public const int freshchat_activity_category_list_recycler_view = 2131296546;
			
			public const int freshchat_activity_channel_list_empty_view = 2131296547;
			
			public const int freshchat_activity_channel_list_listview = 2131296548;
			
			public const int freshchat_activity_channel_list_progressbar = 2131296549;
			
			public const int freshchat_activity_conversation_detail_content = 2131296550;
			
			public const int freshchat_activity_conversation_detail_progressbar = 2131296551;
			
			public const int freshchat_all_timeslots_recycler_view = 2131296552;
			
			public const int freshchat_article_list_cl_progressbar = 2131296553;
			
			public const int freshchat_article_listitem_title = 2131296554;
			
			public const int freshchat_attach_or_country_code_layout = 2131296555;
			
			public const int freshchat_bot_calendar_layout = 2131296556;
			
			public const int freshchat_bot_faq_root_layout = 2131296557;
			
			public const int freshchat_bot_input_alert_divider = 2131296558;
			
			public const int freshchat_bot_list_view_divider = 2131296559;
			
			public const int freshchat_bot_time_picker_layout = 2131296560;
			
			public const int freshchat_bottomsheet_close = 2131296561;
			
			public const int freshchat_bottomsheet_counter = 2131296562;
			
			public const int freshchat_bottomsheet_drag_to_close_line = 2131296563;
			
			public const int freshchat_bottomsheet_header = 2131296564;
			
			public const int freshchat_bottomsheet_layout = 2131296565;
			
			public const int freshchat_bottomsheet_recyclerview = 2131296566;
			
			public const int freshchat_bottomsheet_scroll_divider = 2131296567;
			
			public const int freshchat_bottomsheet_search_edittext = 2131296568;
			
			public const int freshchat_bottomsheet_search_layout = 2131296569;
			
			public const int freshchat_bottomsheet_send_button = 2131296570;
			
			public const int freshchat_bottomsheet_title_textView = 2131296571;
			
			public const int freshchat_bottomsheet_unselect_button = 2131296572;
			
			public const int freshchat_button = 2131296573;
			
			public const int freshchat_calendar_agent_avatar = 2131296574;
			
			public const int freshchat_calendar_avatars_container = 2131296575;
			
			public const int freshchat_calendar_bottomsheet_title_layout = 2131296576;
			
			public const int freshchat_calendar_cancel_invite_button = 2131296577;
			
			public const int freshchat_calendar_cancel_invite_imageview = 2131296578;
			
			public const int freshchat_calendar_change_slot_button = 2131296579;
			
			public const int freshchat_calendar_child_fragment_container = 2131296580;
			
			public const int freshchat_calendar_confirm_button = 2131296581;
			
			public const int freshchat_calendar_day_header = 2131296582;
			
			public const int freshchat_calendar_day_label = 2131296583;
			
			public const int freshchat_calendar_dialog_duration_textview = 2131296584;
			
			public const int freshchat_calendar_dialog_title_textview = 2131296585;
			
			public const int freshchat_calendar_email_edittext = 2131296586;
			
			public const int freshchat_calendar_event = 2131296587;
			
			public const int freshchat_calendar_event_card_confirmation = 2131296588;
			
			public const int freshchat_calendar_event_card_duration = 2131296589;
			
			public const int freshchat_calendar_find_slot_button = 2131296590;
			
			public const int freshchat_calendar_next_button = 2131296591;
			
			public const int freshchat_calendar_no_timeslots_layout = 2131296592;
			
			public const int freshchat_calendar_not_interested_textview = 2131296593;
			
			public const int freshchat_calendar_part_of_day_header = 2131296594;
			
			public const int freshchat_calendar_retry_button = 2131296595;
			
			public const int freshchat_calendar_retry_option_layout = 2131296596;
			
			public const int freshchat_calendar_show_more_time_slots_button = 2131296597;
			
			public const int freshchat_calendar_timeslot_button = 2131296598;
			
			public const int freshchat_calendar_timeslot_confirmation_scrollbar = 2131296599;
			
			public const int freshchat_calendar_timeslot_view = 2131296600;
			
			public const int freshchat_calendar_timeslots_data_layout = 2131296601;
			
			public const int freshchat_calendar_timeslots_grid_view = 2131296602;
			
			public const int freshchat_calendar_title_bar_icon = 2131296603;
			
			public const int freshchat_calendar_user_avatar = 2131296604;
			
			public const int freshchat_carousel_btn_container = 2131296605;
			
			public const int freshchat_carousel_card_callback_btn = 2131296606;
			
			public const int freshchat_carousel_card_callback_btn_background = 2131296607;
			
			public const int freshchat_carousel_card_description = 2131296608;
			
			public const int freshchat_carousel_card_hero_image = 2131296609;
			
			public const int freshchat_carousel_card_message_upload_status = 2131296610;
			
			public const int freshchat_carousel_card_sub_title = 2131296611;
			
			public const int freshchat_carousel_card_title = 2131296612;
			
			public const int freshchat_carousel_card_view_btn = 2131296613;
			
			public const int freshchat_carousel_card_view_btn_background = 2131296614;
			
			public const int freshchat_carousel_card_view_id = 2131296615;
			
			public const int freshchat_carousel_checkbox_id = 2131296616;
			
			public const int freshchat_carousel_counter_text = 2131296617;
			
			public const int freshchat_carousel_placeholder = 2131296618;
			
			public const int freshchat_carousel_primary_text = 2131296619;
			
			public const int freshchat_carousel_progress_bar = 2131296620;
			
			public const int freshchat_carousel_submit_button = 2131296621;
			
			public const int freshchat_categories_menu_item_contact_us = 2131296622;
			
			public const int freshchat_categories_menu_item_search_solutions = 2131296623;
			
			public const int freshchat_category_desc = 2131296624;
			
			public const int freshchat_category_icon = 2131296625;
			
			public const int freshchat_category_icon_alt_text = 2131296626;
			
			public const int freshchat_category_name = 2131296627;
			
			public const int freshchat_channel_desc = 2131296628;
			
			public const int freshchat_channel_icon = 2131296629;
			
			public const int freshchat_channel_icon_alt_text = 2131296630;
			
			public const int freshchat_channel_last_updated = 2131296631;
			
			public const int freshchat_channel_name = 2131296632;
			
			public const int freshchat_channel_unread_count = 2131296633;
			
			public const int freshchat_chat_resolution_confirmation_layout = 2131296634;
			
			public const int freshchat_chat_resolution_negative_btn = 2131296635;
			
			public const int freshchat_chat_resolution_positive_btn = 2131296636;
			
			public const int freshchat_chat_resolution_prompt_divider = 2131296637;
			
			public const int freshchat_chat_resolution_prompt_tv = 2131296638;
			
			public const int freshchat_chips_flowlayout = 2131296639;
			
			public const int freshchat_contact_us_btn = 2131296640;
			
			public const int freshchat_contact_us_group = 2131296641;
			
			public const int freshchat_contact_us_stub = 2131296642;
			
			public const int freshchat_conv_bot_list = 2131296643;
			
			public const int freshchat_conv_detail_attach_image = 2131296644;
			
			public const int freshchat_conv_detail_bot_list = 2131296645;
			
			public const int freshchat_conv_detail_divider = 2131296646;
			
			public const int freshchat_conv_detail_list = 2131296647;
			
			public const int freshchat_conv_detail_record_voice_reply_button = 2131296648;
			
			public const int freshchat_conv_detail_reply_text = 2131296649;
			
			public const int freshchat_conv_detail_root_layout = 2131296650;
			
			public const int freshchat_conv_detail_send_reply_button = 2131296651;
			
			public const int freshchat_conv_detail_text_reply_layout = 2131296652;
			
			public const int freshchat_conv_detail_upload_attachment_layout = 2131296653;
			
			public const int freshchat_conv_detail_voice_reply_layout = 2131296654;
			
			public const int freshchat_conv_detail_voice_reply_progressbar = 2131296655;
			
			public const int freshchat_conv_detail_voice_reply_send_button = 2131296656;
			
			public const int freshchat_conv_detail_voice_reply_time_elapsed_text = 2131296657;
			
			public const int freshchat_conversation_banner_message_text = 2131296658;
			
			public const int freshchat_conversation_meeting_banner = 2131296659;
			
			public const int freshchat_conversations_pagination_alert_view = 2131296660;
			
			public const int freshchat_count_tracker_container = 2131296661;
			
			public const int freshchat_count_tracket_divider = 2131296662;
			
			public const int freshchat_country_code = 2131296663;
			
			public const int freshchat_country_code_flag = 2131296664;
			
			public const int freshchat_country_code_flag_layout = 2131296665;
			
			public const int freshchat_country_code_item_layout = 2131296666;
			
			public const int freshchat_country_code_scroll_divider = 2131296667;
			
			public const int freshchat_country_name = 2131296668;
			
			public const int freshchat_custsurvey_question_text = 2131296669;
			
			public const int freshchat_custsurvey_rating_bar = 2131296670;
			
			public const int freshchat_custsurvey_user_comment = 2131296671;
			
			public const int freshchat_downvote = 2131296672;
			
			public const int freshchat_drop_down_input_frame = 2131296673;
			
			public const int freshchat_drop_down_input_frame_text = 2131296674;
			
			public const int freshchat_drop_down_recycler_view = 2131296675;
			
			public const int freshchat_drop_down_recycler_view_container = 2131296676;
			
			public const int freshchat_empty_image = 2131296677;
			
			public const int freshchat_error_image = 2131296678;
			
			public const int freshchat_file_attachment_placeholder = 2131296679;
			
			public const int freshchat_file_attachment_preview_container = 2131296680;
			
			public const int freshchat_file_attachment_preview_send_btn_background = 2131296681;
			
			public const int freshchat_file_attachment_preview_text = 2131296682;
			
			public const int freshchat_file_attachment_send_btn = 2131296683;
			
			public const int freshchat_fragment_calendar_limited_time_slots_progressbar = 2131296684;
			
			public const int freshchat_image = 2131296685;
			
			public const int freshchat_invalid_input_message = 2131296686;
			
			public const int freshchat_label_text = 2131296687;
			
			public const int freshchat_limited_time_slots_view_content = 2131296688;
			
			public const int freshchat_load_messages_text = 2131296689;
			
			public const int freshchat_loading_background = 2131296690;
			
			public const int freshchat_material_toolbar = 2131296691;
			
			public const int freshchat_meeting_banner_date_text = 2131296692;
			
			public const int freshchat_menu_item_contact_us = 2131296693;
			
			public const int freshchat_menu_item_search_faq = 2131296694;
			
			public const int freshchat_menu_item_search_solutions = 2131296695;
			
			public const int freshchat_menu_item_toggle_speakerphone = 2131296696;
			
			public const int freshchat_message_avatar = 2131296697;
			
			public const int freshchat_message_carousel_recycler_view = 2131296698;
			
			public const int freshchat_message_carousel_selected_recycler_view = 2131296699;
			
			public const int freshchat_message_container = 2131296700;
			
			public const int freshchat_message_content_wrapper = 2131296701;
			
			public const int freshchat_message_duration = 2131296702;
			
			public const int freshchat_message_file_fragment_extention = 2131296703;
			
			public const int freshchat_message_file_fragment_size = 2131296704;
			
			public const int freshchat_message_file_fragment_text = 2131296705;
			
			public const int freshchat_message_file_icon_iv = 2131296706;
			
			public const int freshchat_message_fragment_wrapper = 2131296707;
			
			public const int freshchat_message_image = 2131296708;
			
			public const int freshchat_message_play = 2131296709;
			
			public const int freshchat_message_root = 2131296710;
			
			public const int freshchat_message_seekbar = 2131296711;
			
			public const int freshchat_message_time = 2131296712;
			
			public const int freshchat_message_upload_status = 2131296713;
			
			public const int freshchat_message_user_name = 2131296714;
			
			public const int freshchat_message_voice_container = 2131296715;
			
			public const int freshchat_multi_select_carousel_card_callback_btn_background = 2131296716;
			
			public const int freshchat_multi_select_carousel_card_view_btn_background = 2131296717;
			
			public const int freshchat_multi_selectcarousel_card_view_btn = 2131296718;
			
			public const int freshchat_multiselect_carousel_card_callback_btn = 2131296719;
			
			public const int freshchat_multiselect_carousel_frame = 2131296720;
			
			public const int freshchat_new_messages_count_btn = 2131296721;
			
			public const int freshchat_new_messages_divider_layout = 2131296722;
			
			public const int freshchat_no_internet_image = 2131296723;
			
			public const int freshchat_original_message_container = 2131296724;
			
			public const int freshchat_phone_country_code = 2131296725;
			
			public const int freshchat_phone_country_code_layout = 2131296726;
			
			public const int freshchat_phone_country_flag = 2131296727;
			
			public const int freshchat_picture_attachment_imageview = 2131296728;
			
			public const int freshchat_picture_attachment_progress_bar = 2131296729;
			
			public const int freshchat_quick_action_button = 2131296730;
			
			public const int freshchat_quick_action_button_parent_view = 2131296731;
			
			public const int freshchat_quick_action_button_scroll = 2131296732;
			
			public const int freshchat_quick_action_divider = 2131296733;
			
			public const int freshchat_quick_action_menu = 2131296734;
			
			public const int freshchat_quick_actions_button_layout = 2131296735;
			
			public const int freshchat_quick_actions_button_recycler_view = 2131296736;
			
			public const int freshchat_quick_reply_container = 2131296737;
			
			public const int freshchat_resend_otp_button = 2131296738;
			
			public const int freshchat_resend_otp_text = 2131296739;
			
			public const int freshchat_select_all_button = 2131296740;
			
			public const int freshchat_selected_country_code = 2131296741;
			
			public const int freshchat_selection_checkbox = 2131296742;
			
			public const int freshchat_selection_layout = 2131296743;
			
			public const int freshchat_show_original_content_btn = 2131296744;
			
			public const int freshchat_slash_command_actions = 2131296745;
			
			public const int freshchat_solution_article_root_layout = 2131296746;
			
			public const int freshchat_solution_progress_bar = 2131296747;
			
			public const int freshchat_text = 2131296748;
			
			public const int freshchat_time_status_view = 2131296749;
			
			public const int freshchat_unknown_fragment_text = 2131296750;
			
			public const int freshchat_upload_attachment_icon = 2131296751;
			
			public const int freshchat_upload_attachment_tv = 2131296752;
			
			public const int freshchat_upvote = 2131296753;
			
			public const int freshchat_voting_prompt = 2131296754;
			
			public const int freshchat_voting_view = 2131296755;
			
			public const int freshchat_voting_view_divider = 2131296756;
			
			public const int fresh_chat_opinion_feedback_recycler_view = 2131296544;
			
			public const int frost = 2131296757;
			
			public const int fullscreen_custom_content = 2131296758;
			
			public const int fullscreen_header = 2131296759;
			
			public const int FUNCTION = 2131296261;
			
			public const int gearBox = 2131296760;
			
			public const int ghost_view = 2131296761;
			
			public const int ghost_view_holder = 2131296762;
			
			public const int globe = 2131296763;
			
			public const int gone = 2131296764;
			
			public const int graph = 2131296765;
			
			public const int graph_wrap = 2131296766;
			
			public const int group_divider = 2131296767;
			
			public const int grouping = 2131296768;
			
			public const int groups = 2131296769;
			
			public const int headerView = 2131296770;
			
			public const int header_title = 2131296771;
			
			public const int hide_ime_id = 2131296772;
			
			public const int hideable = 2131296773;
			
			public const int home = 2131296774;
			
			public const int homeAsUp = 2131296775;
			
			public const int honorRequest = 2131296776;
			
			public const int horizontal = 2131296777;
			
			public const int horizontalPulsingBox = 2131296778;
			
			public const int horizontal_only = 2131296779;
			
			public const int icon = 2131296780;
			
			public const int icon_frame = 2131296781;
			
			public const int icon_group = 2131296782;
			
			public const int icon_only = 2131296783;
			
			public const int ifRoom = 2131296784;
			
			public const int ignore = 2131296785;
			
			public const int ignoreRequest = 2131296786;
			
			public const int image = 2131296787;
			
			public const int immediateStop = 2131296788;
			
			public const int included = 2131296789;
			
			public const int indeterminate = 2131296790;
			
			public const int indicator = 2131296791;
			
			public const int info = 2131296792;
			
			public const int inline = 2131296793;
			
			public const int invisible = 2131296794;
			
			public const int inward = 2131296795;
			
			public const int is_pooling_container_tag = 2131296796;
			
			public const int italic = 2131296797;
			
			public const int item_layout = 2131296798;
			
			public const int item_touch_helper_previous_elevation = 2131296799;
			
			public const int jumpToEnd = 2131296800;
			
			public const int jumpToStart = 2131296801;
			
			public const int labeled = 2131296802;
			
			public const int layout = 2131296803;
			
			public const int left = 2131296804;
			
			public const int leftToRight = 2131296805;
			
			public const int legacy = 2131296806;
			
			public const int light = 2131296807;
			
			public const int line1 = 2131296808;
			
			public const int line3 = 2131296809;
			
			public const int linear = 2131296810;
			
			public const int linearLayout = 2131296811;
			
			public const int list = 2131296812;
			
			public const int listMode = 2131296813;
			
			public const int list_item = 2131296814;
			
			public const int locale = 2131296815;
			
			public const int ltr = 2131296816;
			
			public const int m3_side_sheet = 2131296817;
			
			public const int main_appbar = 2131296818;
			
			public const int main_tablayout = 2131296819;
			
			public const int main_toolbar = 2131296820;
			
			public const int mainToolbar = 2131296822;
			
			public const int main_viewpager = 2131296821;
			
			public const int main_content = 2131296823;
			
			public const int marquee = 2131296824;
			
			public const int masked = 2131296825;
			
			public const int master_fragment_container = 2131296826;
			
			public const int match_constraint = 2131296827;
			
			public const int match_parent = 2131296828;
			
			public const int material_clock_display = 2131296829;
			
			public const int material_clock_display_and_toggle = 2131296830;
			
			public const int material_clock_face = 2131296831;
			
			public const int material_clock_hand = 2131296832;
			
			public const int material_clock_level = 2131296833;
			
			public const int material_clock_period_am_button = 2131296834;
			
			public const int material_clock_period_pm_button = 2131296835;
			
			public const int material_clock_period_toggle = 2131296836;
			
			public const int material_hour_text_input = 2131296837;
			
			public const int material_hour_tv = 2131296838;
			
			public const int material_label = 2131296839;
			
			public const int material_minute_text_input = 2131296840;
			
			public const int material_minute_tv = 2131296841;
			
			public const int material_textinput_timepicker = 2131296842;
			
			public const int material_timepicker_cancel_button = 2131296843;
			
			public const int material_timepicker_container = 2131296844;
			
			public const int material_timepicker_mode_button = 2131296845;
			
			public const int material_timepicker_ok_button = 2131296846;
			
			public const int material_timepicker_view = 2131296847;
			
			public const int material_value_index = 2131296848;
			
			public const int materialformsedittext = 2131296849;
			
			public const int matrix = 2131296850;
			
			public const int media_actions = 2131296851;
			
			public const int media_controller_compat_view_tag = 2131296852;
			
			public const int message = 2131296853;
			
			public const int META = 2131296262;
			
			public const int middle = 2131296854;
			
			public const int mini = 2131296855;
			
			public const int month_grid = 2131296856;
			
			public const int month_navigation_bar = 2131296857;
			
			public const int month_navigation_fragment_toggle = 2131296858;
			
			public const int month_navigation_next = 2131296859;
			
			public const int month_navigation_previous = 2131296860;
			
			public const int month_title = 2131296861;
			
			public const int motion_base = 2131296862;
			
			public const int movieTimer = 2131296863;
			
			public const int mtrl_anchor_parent = 2131296864;
			
			public const int mtrl_calendar_day_selector_frame = 2131296865;
			
			public const int mtrl_calendar_days_of_week = 2131296866;
			
			public const int mtrl_calendar_frame = 2131296867;
			
			public const int mtrl_calendar_main_pane = 2131296868;
			
			public const int mtrl_calendar_months = 2131296869;
			
			public const int mtrl_calendar_selection_frame = 2131296870;
			
			public const int mtrl_calendar_text_input_frame = 2131296871;
			
			public const int mtrl_calendar_year_selector_frame = 2131296872;
			
			public const int mtrl_card_checked_layer_id = 2131296873;
			
			public const int mtrl_child_content_container = 2131296874;
			
			public const int mtrl_internal_children_alpha_tag = 2131296875;
			
			public const int mtrl_motion_snapshot_view = 2131296876;
			
			public const int mtrl_picker_fullscreen = 2131296877;
			
			public const int mtrl_picker_header = 2131296878;
			
			public const int mtrl_picker_header_selection_text = 2131296879;
			
			public const int mtrl_picker_header_title_and_selection = 2131296880;
			
			public const int mtrl_picker_header_toggle = 2131296881;
			
			public const int mtrl_picker_text_input_date = 2131296882;
			
			public const int mtrl_picker_text_input_range_end = 2131296883;
			
			public const int mtrl_picker_text_input_range_start = 2131296884;
			
			public const int mtrl_picker_title_text = 2131296885;
			
			public const int mtrl_view_tag_bottom_padding = 2131296886;
			
			public const int multiply = 2131296887;
			
			public const int nav_controller_view_tag = 2131296888;
			
			public const int navigation_bar_item_active_indicator_view = 2131296889;
			
			public const int navigation_bar_item_icon_container = 2131296890;
			
			public const int navigation_bar_item_icon_view = 2131296891;
			
			public const int navigation_bar_item_labels_group = 2131296892;
			
			public const int navigation_bar_item_large_label_view = 2131296893;
			
			public const int navigation_bar_item_small_label_view = 2131296894;
			
			public const int navigation_header_container = 2131296895;
			
			public const int never = 2131296896;
			
			public const int NEVER = 2131296263;
			
			public const int neverCompleteToEnd = 2131296897;
			
			public const int neverCompleteToStart = 2131296898;
			
			public const int next = 2131296899;
			
			public const int nextArrow = 2131296900;
			
			public const int no_search_result_text_view = 2131296903;
			
			public const int noScroll = 2131296901;
			
			public const int noState = 2131296902;
			
			public const int none = 2131296904;
			
			public const int normal = 2131296905;
			
			public const int north = 2131296906;
			
			public const int notification_background = 2131296907;
			
			public const int notification_main_column = 2131296908;
			
			public const int notification_main_column_container = 2131296909;
			
			public const int NO_DEBUG = 2131296264;
			
			public const int numberInputDialogevaluationResultTextView = 2131296912;
			
			public const int numberInputDialogMaxTextView = 2131296910;
			
			public const int numberInputDialogMinTextView = 2131296911;
			
			public const int off = 2131296913;
			
			public const int okbutton = 2131296914;
			
			public const int on = 2131296915;
			
			public const int onInterceptTouchReturnSwipe = 2131296916;
			
			public const int open_search_bar_text_view = 2131296917;
			
			public const int open_search_view_background = 2131296918;
			
			public const int open_search_view_clear_button = 2131296919;
			
			public const int open_search_view_content_container = 2131296920;
			
			public const int open_search_view_divider = 2131296921;
			
			public const int open_search_view_dummy_toolbar = 2131296922;
			
			public const int open_search_view_edit_text = 2131296923;
			
			public const int open_search_view_header_container = 2131296924;
			
			public const int open_search_view_root = 2131296925;
			
			public const int open_search_view_scrim = 2131296926;
			
			public const int open_search_view_search_prefix = 2131296927;
			
			public const int open_search_view_status_bar_spacer = 2131296928;
			
			public const int open_search_view_toolbar = 2131296929;
			
			public const int open_search_view_toolbar_container = 2131296930;
			
			public const int opinion_feedback = 2131296931;
			
			public const int opinion_feedback_parent = 2131296932;
			
			public const int opinion_feedback_select = 2131296933;
			
			public const int opinion_feedback_text = 2131296934;
			
			public const int outline = 2131296935;
			
			public const int outside = 2131296936;
			
			public const int outward = 2131296937;
			
			public const int OVER = 2131296265;
			
			public const int overshoot = 2131296938;
			
			public const int packed = 2131296939;
			
			public const int pager = 2131296940;
			
			public const int paginationWithRetry = 2131296941;
			
			public const int parallax = 2131296942;
			
			public const int parent = 2131296943;
			
			public const int parentPanel = 2131296944;
			
			public const int parentRelative = 2131296945;
			
			public const int parent_matrix = 2131296946;
			
			public const int passwordEyeIconView = 2131296947;
			
			public const int password_toggle = 2131296948;
			
			public const int passwordedit = 2131296949;
			
			public const int path = 2131296950;
			
			public const int pathRelative = 2131296951;
			
			public const int peekHeight = 2131296952;
			
			public const int percent = 2131296953;
			
			public const int pickerModeButtonToggleGroup = 2131296954;
			
			public const int pin = 2131296955;
			
			public const int pooling_container_listener_holder_tag = 2131296956;
			
			public const int position = 2131296957;
			
			public const int postLayout = 2131296958;
			
			public const int preferences_detail = 2131296959;
			
			public const int preferences_header = 2131296960;
			
			public const int preferences_sliding_pane_layout = 2131296961;
			
			public const int pressed = 2131296962;
			
			public const int prev = 2131296963;
			
			public const int prevArrow = 2131296964;
			
			public const int print = 2131296965;
			
			public const int progress_circular = 2131296966;
			
			public const int progress_horizontal = 2131296967;
			
			public const int progress_indicator = 2131296968;
			
			public const int quick_action_title_textView = 2131296969;
			
			public const int radio = 2131296970;
			
			public const int rating_bar = 2131296971;
			
			public const int rating_bar_button = 2131296972;
			
			public const int rating_bar_label = 2131296973;
			
			public const int rating_feedback = 2131296974;
			
			public const int ratio = 2131296975;
			
			public const int rectangle = 2131296976;
			
			public const int rectangles = 2131296977;
			
			public const int recycler_view = 2131296978;
			
			public const int report_drawn = 2131296979;
			
			public const int reverseSawtooth = 2131296980;
			
			public const int right = 2131296981;
			
			public const int rightToLeft = 2131296982;
			
			public const int right_icon = 2131296983;
			
			public const int right_side = 2131296984;
			
			public const int rollingBall = 2131296985;
			
			public const int rounded = 2131296986;
			
			public const int row_index_key = 2131296987;
			
			public const int rtl = 2131296988;
			
			public const int save_non_transition_alpha = 2131296990;
			
			public const int save_overlay_view = 2131296991;
			
			public const int sKCanvasView = 2131296989;
			
			public const int sawtooth = 2131296992;
			
			public const int scale = 2131296993;
			
			public const int screen = 2131296994;
			
			public const int scroll = 2131296995;
			
			public const int scrollable = 2131296999;
			
			public const int scrollIndicatorDown = 2131296996;
			
			public const int scrollIndicatorUp = 2131296997;
			
			public const int scrollView = 2131296998;
			
			public const int search_badge = 2131297000;
			
			public const int search_bar = 2131297001;
			
			public const int search_button = 2131297002;
			
			public const int search_close_btn = 2131297003;
			
			public const int search_description = 2131297004;
			
			public const int search_description_view = 2131297005;
			
			public const int search_edit_frame = 2131297006;
			
			public const int search_faq_recycler_view = 2131297007;
			
			public const int search_go_btn = 2131297008;
			
			public const int search_mag_icon = 2131297009;
			
			public const int search_plate = 2131297010;
			
			public const int search_src_text = 2131297011;
			
			public const int search_voice_btn = 2131297012;
			
			public const int seekBarMaxTextView = 2131297013;
			
			public const int seekBarMinTextView = 2131297014;
			
			public const int seekbar = 2131297015;
			
			public const int seekbar_value = 2131297016;
			
			public const int select_dialog_listview = 2131297017;
			
			public const int selected = 2131297018;
			
			public const int selection_type = 2131297019;
			
			public const int sfprogressbar_progress = 2131297020;
			
			public const int sfprogressbar_secondary_progress = 2131297021;
			
			public const int sfprogressbar_track = 2131297022;
			
			public const int sharedValueSet = 2131297023;
			
			public const int sharedValueUnset = 2131297024;
			
			public const int shellcontent_appbar = 2131297025;
			
			public const int shellcontent_toolbar = 2131297026;
			
			public const int SHIFT = 2131296266;
			
			public const int shortcut = 2131297027;
			
			public const int showCustom = 2131297028;
			
			public const int showHome = 2131297029;
			
			public const int showTitle = 2131297030;
			
			public const int SHOW_ALL = 2131296267;
			
			public const int SHOW_PATH = 2131296268;
			
			public const int SHOW_PROGRESS = 2131296269;
			
			public const int signaturePadContainer = 2131297032;
			
			public const int signatureLabel = 2131297031;
			
			public const int signature_canvas = 2131297033;
			
			public const int signature_line = 2131297034;
			
			public const int signature_prompt = 2131297035;
			
			public const int signatureviewlayout = 2131297036;
			
			public const int sin = 2131297037;
			
			public const int singleCircle = 2131297038;
			
			public const int skipCollapsed = 2131297039;
			
			public const int skipped = 2131297040;
			
			public const int slicedCircle = 2131297041;
			
			public const int slide = 2131297042;
			
			public const int sliding_tabs = 2131297043;
			
			public const int snackbar_action = 2131297044;
			
			public const int snackbar_text = 2131297045;
			
			public const int snap = 2131297046;
			
			public const int snapMargins = 2131297047;
			
			public const int south = 2131297048;
			
			public const int spacer = 2131297049;
			
			public const int special_effects_controller_view_tag = 2131297050;
			
			public const int spinner = 2131297051;
			
			public const int spinnerDatePicker = 2131297052;
			
			public const int spinnerModeButton = 2131297053;
			
			public const int spline = 2131297054;
			
			public const int split_action_bar = 2131297055;
			
			public const int spread = 2131297056;
			
			public const int spread_inside = 2131297057;
			
			public const int spring = 2131297058;
			
			public const int square = 2131297059;
			
			public const int src_atop = 2131297060;
			
			public const int src_in = 2131297061;
			
			public const int src_over = 2131297062;
			
			public const int standard = 2131297063;
			
			public const int start = 2131297064;
			
			public const int startHorizontal = 2131297065;
			
			public const int startToEnd = 2131297066;
			
			public const int startVertical = 2131297067;
			
			public const int staticLayout = 2131297068;
			
			public const int staticPostLayout = 2131297069;
			
			public const int status_bar_latest_event_content = 2131297070;
			
			public const int stop = 2131297071;
			
			public const int stretch = 2131297072;
			
			public const int submenuarrow = 2131297073;
			
			public const int submit_area = 2131297074;
			
			public const int submit_button = 2131297075;
			
			public const int supportScrollUp = 2131297076;
			
			public const int switchWidget = 2131297077;
			
			public const int SYM = 2131296270;
			
			public const int tabMode = 2131297078;
			
			public const int tag_accessibility_actions = 2131297079;
			
			public const int tag_accessibility_clickable_spans = 2131297080;
			
			public const int tag_accessibility_heading = 2131297081;
			
			public const int tag_accessibility_pane_title = 2131297082;
			
			public const int tag_on_apply_window_listener = 2131297083;
			
			public const int tag_on_receive_content_listener = 2131297084;
			
			public const int tag_on_receive_content_mime_types = 2131297085;
			
			public const int tag_screen_reader_focusable = 2131297086;
			
			public const int tag_state_description = 2131297087;
			
			public const int tag_transition_group = 2131297088;
			
			public const int tag_unhandled_key_event_manager = 2131297089;
			
			public const int tag_unhandled_key_listeners = 2131297090;
			
			public const int tag_window_insets_animation_callback = 2131297091;
			
			public const int text = 2131297092;
			
			public const int text2 = 2131297093;
			
			public const int textEnd = 2131297094;
			
			public const int textinput_counter = 2131297105;
			
			public const int textinput_error = 2131297106;
			
			public const int textinput_helper_text = 2131297107;
			
			public const int textinput_placeholder = 2131297108;
			
			public const int textinput_prefix_text = 2131297109;
			
			public const int textinput_suffix_text = 2131297110;
			
			public const int textInputEditText = 2131297095;
			
			public const int textInputLayout = 2131297096;
			
			public const int textSpacerNoButtons = 2131297097;
			
			public const int textSpacerNoTitle = 2131297098;
			
			public const int textStart = 2131297099;
			
			public const int textTop = 2131297100;
			
			public const int textView = 2131297101;
			
			public const int text_input_end_icon = 2131297102;
			
			public const int text_input_error_icon = 2131297103;
			
			public const int text_input_start_icon = 2131297104;
			
			public const int time = 2131297111;
			
			public const int timePicker = 2131297112;
			
			public const int title = 2131297113;
			
			public const int titleDividerNoCustom = 2131297114;
			
			public const int titleView = 2131297115;
			
			public const int title_template = 2131297116;
			
			public const int toggle = 2131297117;
			
			public const int toolBarContainer = 2131297118;
			
			public const int toolbar = 2131297119;
			
			public const int top = 2131297120;
			
			public const int topBar = 2131297121;
			
			public const int topLeft = 2131297122;
			
			public const int topPanel = 2131297123;
			
			public const int topToBottom = 2131297124;
			
			public const int TOP_END = 2131296271;
			
			public const int TOP_START = 2131296272;
			
			public const int touch_outside = 2131297125;
			
			public const int transition_current_scene = 2131297128;
			
			public const int transition_layout_save = 2131297129;
			
			public const int transition_position = 2131297130;
			
			public const int transition_scene_layoutid_cache = 2131297131;
			
			public const int transition_transform = 2131297132;
			
			public const int transitionToEnd = 2131297126;
			
			public const int transitionToStart = 2131297127;
			
			public const int triangle = 2131297133;
			
			public const int @unchecked = 2131297134;
			
			public const int UNDER = 2131296273;
			
			public const int uniform = 2131297135;
			
			public const int unlabeled = 2131297136;
			
			public const int up = 2131297137;
			
			public const int useLogo = 2131297138;
			
			public const int vertical = 2131297139;
			
			public const int vertical_only = 2131297140;
			
			public const int view_offset_helper = 2131297141;
			
			public const int view_transition = 2131297142;
			
			public const int view_tree_lifecycle_owner = 2131297143;
			
			public const int view_tree_on_back_pressed_dispatcher_owner = 2131297144;
			
			public const int view_tree_saved_state_registry_owner = 2131297145;
			
			public const int view_tree_view_model_store_owner = 2131297146;
			
			public const int visible = 2131297147;
			
			public const int visible_removing_fragment_view_tag = 2131297148;
			
			public const int west = 2131297149;
			
			public const int wide = 2131297150;
			
			public const int with_icon = 2131297152;
			
			public const int withinBounds = 2131297153;
			
			public const int withText = 2131297151;
			
			public const int wrap = 2131297154;
			
			public const int wrap_content = 2131297155;
			
			public const int wrap_content_constrained = 2131297156;
			
			public const int x_left = 2131297157;
			
			public const int x_right = 2131297158;
			
			public const int zoomingTarget = 2131297159;
		}
	}
}

#pragma warning restore 1591
