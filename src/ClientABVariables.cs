/*
 * Carries a flat set of public fields, mostly integers, booleans and strings, that switch client
 * features on or off and tune counts and timings. There are no methods, so each consumer reads the
 * fields it needs directly. Field names use snake_case instead of the usual C# style, so any
 * serializer that matches fields by name would stop filling a field once it is renamed.
 */
using PirateKings.Assets.Scripts.Web_Service.ServerObjects;

public class ClientABVariables
{
	public int delay_before_enter_name;
	public long fb_connect_cash_bonus;
	public int fb_connect_rank_point_bonus;
	public int fb_connect_spin_bonus;
	public long finish_island_reward_amount;
	public string finish_island_reward_type;
	public int invite_all_spins_amount_bonus;
	public int invite_spins_amount_bonus;
	public int max_spins;
	public int new_player_starting_spins;
	public int newbie_spin_amount;
	public int popup_out_of_cash_type;
	public int popup_out_of_spins_type;
	public int slot_treasure_open_free_spin_amount;
	public int spin_animation_duration_seconds;
	public int spin_tick_amount;
	public int spin_tick_duration_seconds;
	public int tutorial_island_hint_spins;
	public int completed_islands_navigation_disappear_spins;
	public int loading_popup_timeout_ms;
	public bool navigation_btn_timer_hour_display;
	public string invite_open_graph_object_id;
	
	public bool localization_enabled;
	
	//SSE
	public string upper_btn_store_type;
	
	//rewarded video
    public byte rewarded_videos_limit;
	
	public bool gifting_enabled;

	public bool jdp_featureflag;
	public bool offerwall_featureflag;

	/// <summary>
	/// Only five fields have initializers: this 3, the two levels of 2, friends_connector true and
	/// the shield tab timer of 5. Every other field starts at its type default (0, false or null)
	/// unless it is assigned later.
	/// </summary>
	public int premium_slot_tokens_amount = 3;
	public string navigation_btn_image_url;
	public string navigation_btn_action;
	public int rate_us_popup_level = 2;
	public int completed_island_unlock_level = 2;
	public bool friends_connector = true;

	#region AutoSpin

	// Arguments that are sent from Auto Spin
	public bool auto_spin_enabled;
	/// <summary>
	/// The autospin flags come in per-platform triples (ios, android, web), with a separate set for
	/// the Inky variant, and each one is an independent bool.
	/// </summary>
	public bool autospin_auto_continue;
	public int autospin_ignition_time_ms;
	public int autospin_pre_ignition_time_ms;
	public bool autospin_show_tutorial_popup;
	public int autospin_min_island;

	// Feature Flags that are sent from Auto Spin
	public bool autospin_featureflag_ios;
	public bool autospin_featureflag_android;
	public bool autospin_featureflag_web;

	// Enabled for Inky only
	public bool autospin_inky_enabled;
	public bool autospin_inky_featureflag_ios;
	public bool autospin_inky_featureflag_android;
	public bool autospin_inky_featureflag_web;

	#endregion AutoSpin

	#region FastSpin

	public bool fast_spin_enabled;
	public int fastspin_min_amount;
	public int fastspin_min_spin_time_ms;

	#endregion

	#region Wooden Chest

	// Wooden Chest
	public bool is_wooden_chest_enabled_v277;
	public int min_spins_for_wooden_chest;
	/// <summary>
	/// This is a nested object rather than a scalar, so it stays null unless assigned, and readers
	/// of its text and image fields must check it first.
	/// </summary>
	public ChestClientData wooden_chest_client_data;

	#endregion

	#region ShareGame

	public bool share_game_enabled;
	public float share_game_dismiss_action_popup_sec;
	public string share_game_link;

	#endregion ShareGame

	#region Amplitude

	public bool menu_analytics_enabled;

	#endregion

	#region Out of Spin

	public PowerupStoreLocation powerup_store_location;
	public bool powerups_enabled;
	public bool is_out_of_spins_funnel_enabled;

	#endregion

	#region F-Shield

	public bool fourth_shield_enabled;
	public int fourth_shield_tab_timer_seconds = 5;
	#endregion
	#region Quests
	public bool quests_enabled;
	#endregion
	#region WheelTutorial
	public bool bet_wheels_featureflag;
	#endregion

	#region btn_reminder
	public string upsale_msg;
	public string out_of_store_msg;
	public string out_of_native_store_msg;
	#endregion
}
