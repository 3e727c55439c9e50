/*
 * Runs a golf minigame in the game from one script. A NativeUI menu pool sets shot type, force,
 * hook/slice, draw/fade and ball height, plus a large set of options kept in an ini file. Key
 * presses drop a ball, equip a club, take a stance and swing, and a connecting swing launches the
 * ball with scripted impulses. The per-tick handler then tracks flight and touchdown, stops the
 * ball after a roll time, detects a ball in a spawned hole, and applies club hits or ball impacts
 * to peds, vehicles and props. The handlers share state through instance fields, chiefly
 * anim_stage (0 ready, 1 stance, 2 after a swing), toggle (club in hand) and the hit flags with
 * their timestamps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using NativeUI;
using NAudio.Wave;

/// <summary>
/// Game script whose constructor subscribes onTick and onKeyDown. All gameplay state lives in
/// instance fields shared by those two handlers and by the menu callbacks, which NativeUI raises
/// from ProcessMenus inside onTick.
/// </summary>
public class MenuExample : Script 
{
    bool ketchup;
    /// <summary>
    /// Owns every menu; createMenu assigns a fresh pool, and onTick and onKeyDown always use
    /// whichever pool is current.
    /// </summary>
    private NativeUI.MenuPool _menuPool;
    private NativeUI.UIMenu mainMenu;
    /// <summary>
    /// Set by loadCfg and kept so each settings handler can SetValue and Save straight away;
    /// CustomSettingsMenu calls loadCfg before attaching those handlers.
    /// </summary>
    private ScriptSettings Config;

    /// <summary>
    /// Per-axis impulse of the Custom shot; applyForceCustom multiplies it by force and applies it
    /// every tick until its time limit.
    /// </summary>
    float custom_force_x;
    float custom_force_y;
    float custom_force_z;
    /// <summary>
    /// Degrees added to the ball's rotation before a Custom shot, on top of the player's rotation,
    /// ball_height and hook_slice.
    /// </summary>
    float custom_rot_x;
    float custom_rot_y;
    float custom_rot_z;
    /// <summary>
    /// Roll time in ms after touchdown for a Custom shot; a value under 1200 is raised to 1200 in
    /// the copy taken at launch.
    /// </summary>
    int custom_ball_fly_lim;
    /// <summary>
    /// 1 while a club prop is in the player's hand after the start key, 0 otherwise. Shot type
    /// changes are ignored while it is 1, and the swing key acts only while it is 1.
    /// </summary>
    int toggle;
    /// <summary>
    /// 0 ready, 1 in the forward stance, 2 after a swing. Stage 2 blocks force, hook/slice and
    /// height changes and the start key, and it enables flight tracking and club-hit detection in
    /// onTick.
    /// </summary>
    int anim_stage;

    /// <summary>
    /// How long, in ms after touchdown, the ball may keep rolling before onTick replaces it with a
    /// fresh prop; set per shot type when the swing connects.
    /// </summary>
    int ball_roll_time;
    /// <summary>
    /// 0 wood, 1 putt, 2 custom, 3 iron, 4 wedge, the same order as the list in ShotTypeMenu.
    /// </summary>
    int shot_type;
    float custom_water_skip_x;
    float custom_water_skip_y;
    float custom_water_skip_z;
    /// <summary>
    /// Rolled at each start key press as 1 to 9 and compared with water_shot_odds (0 to 10). With
    /// odds 6 the ball skips on water for rolls 1 to 6, so 6 of the 9 outcomes skip.
    /// </summary>
    int water_shot_chance;
    int water_shot_odds;
    /// <summary>
    /// Degrees added to the ball's heading at launch, taken from the -30 to 30 list; it also scales
    /// the sideways part of a club push.
    /// </summary>
    int hook_slice;
    /// <summary>
    /// Degrees added to the ball's pitch (rotation Y) at launch; it also sets the lift of a club
    /// push, where 0 is replaced by 1.
    /// </summary>
    int ball_height;
    /// <summary>
    /// Heading change in steps of 0.35 degrees per unit, applied at the start and over the second
    /// half of the impulse loop, which curves wood, iron and wedge shots.
    /// </summary>
    int draw_fade;
    /// <summary>
    /// Upper bound, in tenths, of the random offset createRandom draws for each axis; 0 turns
    /// randomness off on that axis.
    /// </summary>
    int random_hit_x;
    int random_hit_y;
    int random_hit_z;
    int custom_club;
    int hit_objects;
    /// <summary>
    /// Becomes 1 once the ball has dropped into the hole, which keeps onTick from recreating the
    /// deleted ball as stopped; cleared by a new ball and by a connecting swing.
    /// </summary>
    int hole_in;
    Prop GolfClub;
    /// <summary>
    /// The current ball prop, or null before the first drop and after Shift+delete; after a hole-in
    /// the prop is deleted but the reference stays set.
    /// </summary>
    Prop GolfBall;
    int ball_type;
    string ball_model;
    Prop GolfFlag;
    Prop GolfHole;
    /// <summary>
    /// 0 for the normal view, 1 while rendering through BallCam; flipped by Shift+camera_key.
    /// </summary>
    int camera_type;
    Camera BallCam;
    /// <summary>
    /// Rebindable keys read from the ini. The menu, delete and camera keys need Shift, the teleport
    /// key needs Ctrl, and the rest have no modifier check.
    /// </summary>
    Keys menu_key;
    Keys add_ball_key;
    Keys del_ball_key;
    Keys start_key;
    Keys swing_key;
    Keys teleport_key;
    Keys camera_key;

    /// <summary>
    /// Game time of the last swing that reached stage 2; onTick deletes the club 1500 ms later.
    /// </summary>
    long hit_time;
    /// <summary>
    /// Enable club hits on peds, vehicles and props. onTick checks them only while no ball exists,
    /// so the ball has to be deleted for a club hit to register.
    /// </summary>
    bool toggle_hit_ped = false;
    bool toggle_hit_veh = false;
    bool toggle_hit_prop = false;
    bool ped_hostile = false;
    int ped_damage = 0;
    bool ped_ragdoll = false;
    int ped_ragdoll_time = 0;
    int ped_ragdoll_type = 0;
    /// <summary>
    /// When set, a moving ball that touches a ped or vehicle pushes it, and with ball_impact_type 1
    /// it also triggers an explosion of explosion_type.
    /// </summary>
    bool toggle_ball_impact = false;
    int ball_impact_type = 0;
    float ball_imp_x;
    float ball_imp_y;
    float ball_imp_z;
    int explosion_type = 0;
    float explosion_radius = 0;
    float explode_cam_shake = 0;
    bool explode_audible = false;
    bool explode_invisible = false;
    /// <summary>
    /// Base push of a club hit along the player's left (X), sideways (Y) and height (Z) directions,
    /// before hook, height, randomness and force scaling in onTick.
    /// </summary>
    float hit_pedveh_x = 0.1f;
    float hit_pedveh_y = 0.0f;
    float hit_pedveh_z = 0.1f;
    /// <summary>
    /// 1 from the moment the club touches a ped until force_multiplier*100 ms later. While it is 1,
    /// force, hook/slice and height changes from the menu are ignored.
    /// </summary>
    int is_ped_hit;
    int ped_hit_time;
    GTA.Ped HitPed;
    int is_veh_hit;
    int veh_hit_time;
    int is_prop_hit;
    int prop_hit_time;
    /// <summary>
    /// Set to 1 once playSound starts a sound during a club hit, so the hit loops in onTick play
    /// one sound per hit; cleared by the start key.
    /// </summary>
    int stop_playing_ontick = 0;
    GTA.Vehicle HitVeh;
    GTA.Prop HitProp;

    /// <summary>
    /// Adds the shot type list to menu. The selected index is stored directly as shot_type, but
    /// only while no club is held, so the club model and animations picked at equip time stay in
    /// step with the shot.
    /// </summary>
    public void ShotTypeMenu(UIMenu menu)
    {
        List<dynamic> shotTypeItems = new List<dynamic>() { "Wood", "Putt", "Custom", "Iron", "Wedge" };
        UIMenuListItem newitem = new UIMenuListItem("Shot type", shotTypeItems, 0);
        NativeUI.ListChangedEvent onShotTypeChange = delegate (UIMenu sender, UIMenuListItem item, int index)
        {
            if (item == newitem && toggle == 0)
            {
                shot_type = index; UI.ShowSubtitle("Shot type: " + item.Items[index].ToString(), 3000);
            }
        };
        menu.AddItem(newitem); menu.OnListChange += onShotTypeChange;
    }
    string dish = "Banana";
    bool firstTime = true;
    string ModName = "Golf Anywhere";
    string Developer = "ValriRa";
    string Version = "4.2";
    /// <summary>
    /// Force step from 1 to 20, 5% each; it multiplies every launch impulse and every ped, vehicle
    /// and prop push.
    /// </summary>
    int force = 1;
    double dbl_force_multiplier = 1;
    /// <summary>
    /// (force*0.85) floored, with a minimum of 1. It is the number of 100 ms impulses in wood, iron
    /// and wedge shots and sets hit windows of force_multiplier*100 ms.
    /// </summary>
    int force_multiplier = 1;
    /// <summary>
    /// Game time when a Custom shot launched. A nonzero value makes onTick call applyForceCustom,
    /// and deleting the ball sets it back to 0.
    /// </summary>
    int start_time = 0;
    float random_final_x;
    float random_final_y;
    float random_final_z;
    /// <summary>
    /// Multiplies how long a Custom shot's force lasts in applyForceCustom.
    /// </summary>
    int shot_magnifier = 1;
    /// <summary>
    /// Scales the single putt impulse; the menu allows 1 to 20.
    /// </summary>
    int putt_multiplier = 1;
    int time_force_limit = 0;
    int play_sound_ontick = 0;
    /// <summary>
    /// Last per-axis distance between ball and hole, rounded to centimetres; it starts far outside
    /// the 0.06 threshold.
    /// </summary>
    float BallHole_X = 999;
    float BallHole_Y = 999;
    float BallHole_Z = 999;
    /// <summary>
    /// Filled from the ball model on each SetGolfCam call.
    /// </summary>
    GTA.Math.Vector3 MinDimensions;
    GTA.Math.Vector3 MaxDimensions;
    /// <summary>
    /// 1 while the ball is above 1 m after a swing, 0 once it has touched down.
    /// </summary>
    int flight_start = -1;
    /// <summary>
    /// 0 while waiting for touchdown, then the game time of touchdown; the roll timer counts from
    /// this value.
    /// </summary>
    int on_ground = -1;
    /// <summary>
    /// Club model for putts: 1 putter, 2 pitcher, 3 wood, 4 iron, 5 w_me_gclub. Only 3 also
    /// switches to the high putt animations.
    /// </summary>
    int putt_custom_club = 1;
    /// <summary>
    /// Adds a 20-entry Force list from 5% to 100%. Picking index i sets force to i+1 and
    /// force_multiplier to floor((i+1)*0.85), at least 1. Index 9 (50%) gives force 10 and 8.5, so
    /// 8 impulses; index 0 gives 0.85, which floors to 0 and is raised to 1. Changes are ignored
    /// during a swing or any hit window, so a running shot keeps its values.
    /// </summary>
    public void ForceMenu(UIMenu menu)
    {
        List<dynamic> forceItems = new List<dynamic>();
        int start_val = 0;
        for (int i = 0; i < 20; i++)
        {
            start_val = start_val + 1;
            forceItems.Add(start_val * 5 + "%");
        }
        UIMenuListItem newitem = new UIMenuListItem("Force", forceItems, 0);
        void onForceChange(UIMenu sender, UIMenuListItem item, int index)
        {
            if (item == newitem && anim_stage != 2 && is_ped_hit != 1 && is_veh_hit != 1 && is_prop_hit != 1)
            {
                force = index + 1; dbl_force_multiplier = (index + 1) * Math.Round(0.85, 2); force_multiplier = (int)Math.Floor(dbl_force_multiplier); if (force_multiplier == 0) { force_multiplier = 1; } UI.ShowSubtitle("Force: " + (force * 5) + "%", 2000);
            }
        }
        menu.AddItem(newitem); menu.OnListChange += onForceChange;
    }

    /// <summary>
    /// Adds a Flag list. Spawn replaces any existing flag and hole with new ones 1 m in front of
    /// the player and marks the flag with a red blip; Remove deletes both; '-' does nothing. onTick
    /// measures the ball against the hole prop.
    /// </summary>
    public void FlagMenu(UIMenu menu)
    {
        List<dynamic> flagItems = new List<dynamic>() { "-", "Spawn", "Remove" };
        UIMenuListItem newitem = new UIMenuListItem("Flag", flagItems, 0);
        void onFlagChange (UIMenu sender, UIMenuListItem item, int index)
        {
            if (item == newitem)
            {
                if (index == 1)
                {
                    // Both are deleted together so the flag and hole stay a matched pair.
                    if (GolfFlag != null && GolfHole != null) { GolfFlag.Delete(); GolfHole.Delete(); }
                    GTA.Math.Vector3 flagpos = GTA.Game.Player.Character.Position + GTA.Game.Player.Character.ForwardVector*1.0f;
                    GolfFlag = World.CreateProp("prop_golfflag", flagpos, GTA.Game.Player.Character.Rotation, false, true);
                    GolfHole = World.CreateProp("ng_proc_sodacup_lid", flagpos, GTA.Game.Player.Character.Rotation, false, true);
                    GolfFlag.AddBlip();
                    GolfFlag.CurrentBlip.Color = BlipColor.Red;
                    GolfFlag.CurrentBlip.Scale = 0.8f;
                    UI.ShowSubtitle("Flag spawned ", 5000);
                }
                else if (index == 2 && GolfFlag != null && GolfHole != null) { GolfFlag.Delete(); GolfHole.Delete(); UI.ShowSubtitle("Flag removed", 5000); }
            }
        }
        menu.AddItem(newitem); menu.OnListChange += onFlagChange;
    }

    /// <summary>
    /// Adds the hook/slice list. After the leading 0, the loop steps 3, 6 and so on up to 30, jumps
    /// to -30 where 33 would come next, climbs back through 0 and repeats. The 63 entries therefore
    /// cover -30 to 30 more than once. The chosen text is parsed back into hook_slice, and changes
    /// are ignored during a swing or hit window.
    /// </summary>
    public void HookSliceMenu(UIMenu menu)
    {
        List<dynamic> hookSliceItems = new List<dynamic>() { "0" };
        int start_val = 0;
        for (int i = 0; i < 62; i++)
        {
            start_val = start_val + 3; if (start_val == 33) { start_val = -30; } hookSliceItems.Add(start_val.ToString());
        }
        UIMenuListItem newitem = new UIMenuListItem("Hook/Slice(+/-)", hookSliceItems, 0);
        void onHookSliceChange(UIMenu sender, UIMenuListItem item, int index)
        {
            if (item == newitem && anim_stage != 2 && is_ped_hit != 1 && is_veh_hit != 1 && is_prop_hit != 1)
            {
                string selected_string_val = item.Items[index].ToString();
                hook_slice = Convert.ToInt32(selected_string_val);
            }
        }
        menu.AddItem(newitem); menu.OnListChange += onHookSliceChange;
    }

    /// <summary>
    /// Builds the same repeating -30 to 30 list for draw/fade. Unlike the other shot lists, changes
    /// are accepted without the swing and hit-window guard.
    /// </summary>
    public void FadeDrawMenu(UIMenu menu)
    {
        List<dynamic> fadeDrawItems = new List<dynamic>() { "0" };
        int start_val = 0;
        for (int i = 0; i < 62; i++)
        {
            start_val = start_val + 3; if (start_val == 33) { start_val = -30; } fadeDrawItems.Add(start_val.ToString());
        }
        UIMenuListItem newitem = new UIMenuListItem("Fade/Draw(+/-)", fadeDrawItems, 0);
        void onFadeDrawChange(UIMenu sender, UIMenuListItem item, int index)
        {
            if (item == newitem)
            {
                string selected_string_val = item.Items[index].ToString();
                draw_fade = Convert.ToInt32(selected_string_val);
            }
        }
        menu.AddItem(newitem); menu.OnListChange += onFadeDrawChange;
    }

    /// <summary>
    /// Builds 48 entries by stepping 3 from 3 to 15, jumping to -30 at 18 and climbing back, with
    /// each value shown negated. The list reads 0, -3 to -15, then 30 down to 0, and repeats.
    /// Selection negates the text again, so '-15' stores ball_height 15 and '30' stores -30.
    /// </summary>
    public void BallHeightMenu(UIMenu menu)
    {
        List<dynamic> ballHeightItems = new List<dynamic>() { "0" };
        int start_val = 0;
        for (int i = 0; i < 47; i++)
        {
            start_val = start_val + 3; if (start_val == 18) { start_val = -30; } ballHeightItems.Add((start_val * -1).ToString());
        }
        UIMenuListItem newitem = new UIMenuListItem("Ball height", ballHeightItems, 0);
        void onBallHeightChange(UIMenu sender, UIMenuListItem item, int index)
        {
            if (item == newitem && anim_stage != 2 && is_ped_hit != 1 && is_veh_hit != 1 && is_prop_hit != 1)
            {
                string selected_string_val = item.Items[index].ToString();
                ball_height = -1 * Convert.ToInt32(selected_string_val);
            }
        }
        menu.AddItem(newitem); menu.OnListChange += onBallHeightChange;
    }

    /// <summary>
    /// Builds the Custom Settings submenus and wires their handlers. It calls loadCfg first so each
    /// item shows the saved value and Config exists for the handlers. Each select handler disables
    /// controls for the frame, reads text from the on-screen keyboard and validates it. It then
    /// stores the field, writes it under General, saves the ini and refreshes the item text.
    /// Handlers dispatch on item index, so the AddItem and AddSubMenu order in each submenu must
    /// match their index checks.
    /// </summary>
    public void CustomSettingsMenu(UIMenu menu)
    {
        UIMenu newsub_customsettings = _menuPool.AddSubMenu(menu, "Custom Settings");

        loadCfg();

        UIMenu newsub_customshot = _menuPool.AddSubMenu(newsub_customsettings, "Custom Shot Settings");
        newsub_customshot.AddItem(new UIMenuItem("Custom X: \t" + Convert.ToString(custom_force_x), ""));
        newsub_customshot.AddItem(new UIMenuItem("Custom Y: \t" + Convert.ToString(custom_force_y), ""));
        newsub_customshot.AddItem(new UIMenuItem("Custom Z: \t" + Convert.ToString(custom_force_z), ""));
        newsub_customshot.AddItem(new UIMenuItem("Custom Club: \t" + Convert.ToString(custom_club), "Club types: 0: iron, 1: wedge, 2: wood, 3: putter, 4, 7 = 2 baseball bats, 5 = new iron, 6 = pool cue, 8 = nightstick"));
        newsub_customshot.AddItem(new UIMenuItem("Custom Roll time: \t" + Convert.ToString(custom_ball_fly_lim), ""));
        newsub_customshot.AddItem(new UIMenuItem("Shot Magnifier: \t" + Convert.ToString(shot_magnifier), ""));
        newsub_customshot.AddItem(new UIMenuItem("Custom Rotation X: \t" + Convert.ToString(custom_rot_x), ""));
        newsub_customshot.AddItem(new UIMenuItem("Custom Rotation Y: \t" + Convert.ToString(custom_rot_y), ""));
        newsub_customshot.AddItem(new UIMenuItem("Custom Rotation Z: \t" + Convert.ToString(custom_rot_z), ""));
        newsub_customshot.RefreshIndex();

        UIMenu newsub_random = _menuPool.AddSubMenu(newsub_customsettings, "Randomness Settings");
        newsub_random.AddItem(new UIMenuItem("Random X: \t" + Convert.ToString(random_hit_x), ""));
        newsub_random.AddItem(new UIMenuItem("Random Y: \t" + Convert.ToString(random_hit_y), ""));
        newsub_random.AddItem(new UIMenuItem("Random Z: \t" + Convert.ToString(random_hit_z), ""));
        newsub_random.RefreshIndex();

        UIMenu newsub_water = _menuPool.AddSubMenu(newsub_customsettings, "Water shot Settings");
        newsub_water.AddItem(new UIMenuItem("Custom Water X: \t" + Convert.ToString(custom_water_skip_x), ""));
        newsub_water.AddItem(new UIMenuItem("Custom Water Y: \t" + Convert.ToString(custom_water_skip_y), ""));
        newsub_water.AddItem(new UIMenuItem("Custom Water Z: \t" + Convert.ToString(custom_water_skip_z), ""));
        newsub_water.AddItem(new UIMenuItem("Custom Water Chance: \t" + Convert.ToString(water_shot_odds), "Chances: 1 to 10"));
        newsub_water.RefreshIndex();

        UIMenu newsub_morekeys = _menuPool.AddSubMenu(newsub_customsettings, "Custom Keys Settings");
        newsub_morekeys.AddItem(new UIMenuItem("Golf Menu Key (Shift + ): \t" + Convert.ToString(menu_key), ""));
        newsub_morekeys.AddItem(new UIMenuItem("Add Ball: \t" + Convert.ToString(add_ball_key), ""));
        newsub_morekeys.AddItem(new UIMenuItem("Delete Ball Key (Shift + ): \t" + Convert.ToString(del_ball_key), ""));
        newsub_morekeys.AddItem(new UIMenuItem("Start Key: \t" + Convert.ToString(start_key), ""));
        newsub_morekeys.AddItem(new UIMenuItem("Swing Key: \t" + Convert.ToString(swing_key), ""));
        newsub_morekeys.AddItem(new UIMenuItem("Ball Teleport Key (Ctrl + ): \t" + Convert.ToString(teleport_key), ""));
        newsub_morekeys.AddItem(new UIMenuItem("Camera Key (Shift + ): \t" + Convert.ToString(camera_key), ""));
        newsub_morekeys.RefreshIndex();

        // The four submenus above take indices 0 to 3 in this menu, so this item is index 4, the
        // value onBallColorSelect checks; the submenus added afterwards take 5 and up.
        newsub_customsettings.AddItem(new UIMenuItem("Ball Color: \t" + Convert.ToString(ball_type), "0: white, 1: lime, 2: orange, 3: pink"));

        void onBallColorSelect(UIMenu sender, UIMenuItem item, int index)
        {
            if (index == 4)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(100);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        // Only 0 to 3 are accepted because BallType maps exactly those values to
                        // ball models; the new colour applies to the next ball prop created.
                        if (Convert.ToInt32(txtinput2) >= 0 && Convert.ToInt32(txtinput2) <= 3)
                        {
                            ball_type = Convert.ToInt32(txtinput2); Config.SetValue<Int32>("General", "ball_type", ball_type); Config.Save(); item.Text = "Ball Color: \t" + Convert.ToString(ball_type);
                        }
                    }
                }
            }
        }
        newsub_customsettings.OnItemSelect += onBallColorSelect;

        UIMenu newsub_putt = _menuPool.AddSubMenu(newsub_customsettings, "Putt Settings");
        newsub_putt.AddItem(new UIMenuItem("Putt Multiplier: \t" + Convert.ToString(putt_multiplier), "Between 1 and 20"));
        newsub_putt.AddItem(new UIMenuItem("Putt Custom Club: \t" + Convert.ToString(putt_custom_club), "1: putt, 2: wedge, 3: wood, 4: iron, 5: iron v"));
        newsub_putt.RefreshIndex();


        // Indices here are 0 ped checkbox, 1 vehicle checkbox, 2 to 4 push forces and 5 prop
        // checkbox. onHitSelect handles 2 to 4, and onHitCheckboxChange handles the checkboxes.
        UIMenu newsub_hitped = _menuPool.AddSubMenu(newsub_customsettings, "Hit Ped+Veh+Prop Settings");
        UIMenuCheckboxItem newitem_hit_ped = new UIMenuCheckboxItem("Enable Hit Ped ", toggle_hit_ped, "You need to Delete ball for this to work");
        newsub_hitped.AddItem(newitem_hit_ped);
        UIMenuCheckboxItem newitem_hit_veh = new UIMenuCheckboxItem("Enable Hit Car ", toggle_hit_veh, "You need to Delete ball for this to work");
        newsub_hitped.AddItem(newitem_hit_veh);
        newsub_hitped.AddItem(new UIMenuItem("Hit PedVeh Force X: \t" + Convert.ToString(hit_pedveh_x), ""));
        newsub_hitped.AddItem(new UIMenuItem("Hit PedVeh Force Y: \t" + Convert.ToString(hit_pedveh_y), ""));
        newsub_hitped.AddItem(new UIMenuItem("Hit PedVeh Force Z: \t" + Convert.ToString(hit_pedveh_z), ""));
        UIMenuCheckboxItem newitem_hit_prop = new UIMenuCheckboxItem("Enable Hit Prop ", toggle_hit_prop, "You need to Delete ball for this to work");
        newsub_hitped.AddItem(newitem_hit_prop);
        newsub_hitped.RefreshIndex();


        // Indices here are 0 enable checkbox, 1 impact type, 2 to 4 impact forces, 5 explosion
        // type, 6 radius, 7 camera shake, and 8 and 9 checkboxes, matching onImpactSelect.
        UIMenu newsub_ballimpact = _menuPool.AddSubMenu(newsub_customsettings, "Ball Impact Settings");
        UIMenuCheckboxItem newitem_ball_impact = new UIMenuCheckboxItem("Enable Ball Impact ", toggle_ball_impact);
        newsub_ballimpact.AddItem(newitem_ball_impact);
        newsub_ballimpact.AddItem(new UIMenuItem("Impact Type: \t" + Convert.ToString(ball_impact_type), "0: non explosive, 1: explosive"));
        newsub_ballimpact.AddItem(new UIMenuItem("Impact Force X: \t" + Convert.ToString(ball_imp_x), ""));
        newsub_ballimpact.AddItem(new UIMenuItem("Impact Force Y: \t" + Convert.ToString(ball_imp_y), ""));
        newsub_ballimpact.AddItem(new UIMenuItem("Impact Force Z: \t" + Convert.ToString(ball_imp_z), ""));
        newsub_ballimpact.AddItem(new UIMenuItem("Explosion Type: \t" + Convert.ToString(explosion_type), "0: small, 1: mid, 2: big+blue+yellow, 3: molotov, 4: flare, 5: gas can, 6: smoke, 7: big smoke, 8: firework, 9: flame, 10: steam, 11: fire hydrant, 12: extinguisher, 13: big+blue+red"));
        newsub_ballimpact.AddItem(new UIMenuItem("Explosion Radius: \t" + Convert.ToString(explosion_radius), ""));
        newsub_ballimpact.AddItem(new UIMenuItem("Explosion Cam Shake: \t" + Convert.ToString(explode_cam_shake), ""));
        UIMenuCheckboxItem newitem_explode_audible = new UIMenuCheckboxItem("Explosion Audible ", explode_audible);
        newsub_ballimpact.AddItem(newitem_explode_audible);
        UIMenuCheckboxItem newitem_explode_invisible = new UIMenuCheckboxItem("Explosion Invisible ", explode_invisible);
        newsub_ballimpact.AddItem(newitem_explode_invisible);
        newsub_ballimpact.RefreshIndex();


        // Indices here are 0 hostile checkbox, 1 damage, 2 ragdoll checkbox, 3 ragdoll time and 4
        // ragdoll type; onPedSelect handles 1, 3 and 4.
        UIMenu newsub_pedballimpacthit = _menuPool.AddSubMenu(newsub_customsettings, "Ped Ball Impact, Hit Settings");
        UIMenuCheckboxItem newitem_ped_hostile = new UIMenuCheckboxItem("Hostile Ped: \t", ped_hostile, "Affects Hit Ped AND Ball Impact");
        newsub_pedballimpacthit.AddItem(newitem_ped_hostile);
        newsub_pedballimpacthit.AddItem(new UIMenuItem("Damage to Ped: \t" + Convert.ToString(ped_damage), "Affects Hit Ped AND Ball Impact"));
        UIMenuCheckboxItem newitem_ped_ragdoll = new UIMenuCheckboxItem("Ped Ragdoll: \t", ped_ragdoll, "Affects Hit Ped AND Ball Impact" );
        newsub_pedballimpacthit.AddItem(newitem_ped_ragdoll);
        newsub_pedballimpacthit.AddItem(new UIMenuItem("Ragdoll time: \t" + Convert.ToString(ped_ragdoll_time), "Time in ms"));
        newsub_pedballimpacthit.AddItem(new UIMenuItem("Ragdoll type: \t" + Convert.ToString(ped_ragdoll_type), "Types: 0 to 3"));
        newsub_pedballimpacthit.RefreshIndex();

        // Handles the nine Custom Shot items in the order X, Y, Z, club, roll time, magnifier,
        // rotation X, Y, Z. Empty, unparsable or out-of-range text leaves the field, the ini and
        // the item text unchanged.
        void onCustomShotSelect(UIMenu sender, UIMenuItem item, int index)
        {
            if (index == 0)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        // float.TryParse and float.Parse both follow the current culture, so the
                        // decimal separator they expect depends on system settings.
                        custom_force_x = float.Parse(txtinput2); Config.SetValue<float>("General", "custom_force_x", custom_force_x); Config.Save(); item.Text = "Custom X: \t" + Convert.ToString(custom_force_x);
                    }
                }
            }
            if (index == 1)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        custom_force_y = float.Parse(txtinput2); Config.SetValue<float>("General", "custom_force_y", custom_force_y); Config.Save(); item.Text = "Custom Y: \t" + Convert.ToString(custom_force_y);
                    }
                }
            }
            if (index == 2)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        custom_force_z = float.Parse(txtinput2); Config.SetValue<float>("General", "custom_force_z", custom_force_z); Config.Save(); item.Text = "Custom Z: \t" + Convert.ToString(custom_force_z);
                    }
                }
            }
            if (index == 3)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(0);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        // 0 to 8 are the Custom clubs onKeyDown maps to models; the same values
                        // pick the Custom club sound in playSound.
                        if (Convert.ToInt32(txtinput2) >= 0 && Convert.ToInt32(txtinput2) <= 8)
                        {
                            custom_club = Convert.ToInt32(txtinput2); Config.SetValue<Int32>("General", "custom_club", custom_club); Config.Save(); item.Text = "Custom Club: \t" + Convert.ToString(custom_club);
                        }
                    }
                }
            }
            if (index == 4)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        // Stored as typed. A value under 1200 is raised to 1200 only in the roll
                        // time taken at launch, and it also makes onTick wait for the club to
                        // vanish before ending the shot.
                        custom_ball_fly_lim = Convert.ToInt32(txtinput2); Config.SetValue<Int32>("General", "custom_ball_fly_lim", custom_ball_fly_lim); Config.Save(); item.Text = "Custom Roll time: \t" + Convert.ToString(custom_ball_fly_lim);
                    }
                }
            }
            if (index == 5)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        // Multiplies the 100 ms-per-step force duration of a Custom shot:
                        // force_multiplier 8 with magnifier 3 gives 2400 ms of impulses.
                        shot_magnifier = Convert.ToInt32(txtinput2); Config.SetValue<Int32>("General", "shot_magnifier", shot_magnifier); Config.Save(); item.Text = "Shot Magnifier: \t" + Convert.ToString(shot_magnifier);
                    }
                }
            }
            if (index == 6)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        custom_rot_x = float.Parse(txtinput2); Config.SetValue<float>("General", "custom_rot_x", custom_rot_x); Config.Save(); item.Text = "Custom Rotation X: \t" + Convert.ToString(custom_rot_x);
                    }
                }
            }
            if (index == 7)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        custom_rot_y = float.Parse(txtinput2); Config.SetValue<float>("General", "custom_rot_y", custom_rot_y); Config.Save(); item.Text = "Custom Rotation Y: \t" + Convert.ToString(custom_rot_y);
                    }
                }
            }
            if (index == 8)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        custom_rot_z = float.Parse(txtinput2); Config.SetValue<float>("General", "custom_rot_z", custom_rot_z); Config.Save(); item.Text = "Custom Rotation Z: \t" + Convert.ToString(custom_rot_z);
                    }
                }
            }
        }


        // Accepts only non-negative whole numbers. createRandom draws from 0 up to the value
        // inclusive and divides by 10, so a setting of 5 yields offsets up to 0.5 either way.
        void onRandomSelect(UIMenu sender, UIMenuItem item, int index)
        {
            if (index == 0)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        if (Convert.ToInt32(txtinput2) >= 0)
                        {
                            random_hit_x = Convert.ToInt32(txtinput2); Config.SetValue<Int32>("General", "random_hit_x", random_hit_x); Config.Save(); item.Text = "Random X: \t" + Convert.ToString(random_hit_x);
                        }
                    }
                }
            }
            if (index == 1)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        if (Convert.ToInt32(txtinput2) >= 0)
                        {
                            random_hit_y = Convert.ToInt32(txtinput2); Config.SetValue<Int32>("General", "random_hit_y", random_hit_y); Config.Save(); item.Text = "Random Y: \t" + Convert.ToString(random_hit_y);
                        }
                    }
                }
            }
            if (index == 2)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        if (Convert.ToInt32(txtinput2) >= 0)
                        {
                            random_hit_z = Convert.ToInt32(txtinput2); Config.SetValue<Int32>("General", "random_hit_z", random_hit_z); Config.Save(); item.Text = "Random Z: \t" + Convert.ToString(random_hit_z);
                        }
                    }
                }
            }
        }


        // Indices 0 to 2 set the per-tick skip force on water, and index 3 sets the odds under the
        // ini key custom_water_skip_chance, the key loadCfg reads.
        void onWaterSelect(UIMenu sender, UIMenuItem item, int index)
        {
            if (index == 0)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        custom_water_skip_x = float.Parse(txtinput2); Config.SetValue<float>("General", "custom_water_skip_x", custom_water_skip_x); Config.Save(); item.Text = "Custom Water X: \t" + Convert.ToString(custom_water_skip_x);
                    }
                }
            }
            if (index == 1)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        custom_water_skip_y = float.Parse(txtinput2); Config.SetValue<float>("General", "custom_water_skip_y", custom_water_skip_y); Config.Save(); item.Text = "Custom Water Y: \t" + Convert.ToString(custom_water_skip_y);
                    }
                }
            }
            if (index == 2)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(10);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        custom_water_skip_z = float.Parse(txtinput2); Config.SetValue<float>("General", "custom_water_skip_z", custom_water_skip_z); Config.Save(); item.Text = "Custom Water Z: \t" + Convert.ToString(custom_water_skip_z);
                    }
                }
            }
            if (index == 3)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(1);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        // 0 never skips and 10 always skips, because the roll made at each start
                        // key press is 1 to 9.
                        if (Convert.ToInt32(txtinput2) >= 0 && Convert.ToInt32(txtinput2) <= 10)
                        {
                            water_shot_odds = Convert.ToInt32(txtinput2); Config.SetValue<Int32>("General", "custom_water_skip_chance", water_shot_odds); Config.Save(); item.Text = "Custom Water Chance: \t" + Convert.ToString(water_shot_odds);
                        }
                    }
                }
            }
        }


        // Each key name is parsed case-insensitively into a Keys value, so 'numpad5' and 'NumPad5'
        // bind the same key. The binding works at once, since onKeyDown compares against these
        // fields on every press.
        void onKeysSelect(UIMenu sender, UIMenuItem item, int index)
        {
            if (index == 0)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(4);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    // The first TryParse only validates; the second writes into the field, so a
                    // failed parse leaves the old binding.
                    if (Enum.TryParse(txtinput2, true, out Keys _)) { Enum.TryParse(txtinput2, true, out menu_key); Config.SetValue<Keys>("General", "menu_key", menu_key); Config.Save(); item.Text = "Golf Menu Key (Shift + ): \t" + Convert.ToString(menu_key); }
                }
            }
            if (index == 1)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(4);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (Enum.TryParse(txtinput2, true, out Keys _)) { Enum.TryParse(txtinput2, true, out add_ball_key); Config.SetValue<Keys>("General", "add_ball_key", add_ball_key); Config.Save(); item.Text = "Add Ball: \t" + Convert.ToString(add_ball_key); }
                }
            }
            if (index == 2)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(4);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (Enum.TryParse(txtinput2, true, out Keys _)) { Enum.TryParse(txtinput2, true, out del_ball_key); Config.SetValue<Keys>("General", "del_ball_key", del_ball_key); Config.Save(); item.Text = "Delete Ball Key (Shift + ): \t" + Convert.ToString(del_ball_key); }
                }
            }
            if (index == 3)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(4);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (Enum.TryParse(txtinput2, true, out Keys _)) { Enum.TryParse(txtinput2, true, out start_key); Config.SetValue<Keys>("General", "start_key", start_key); Config.Save(); item.Text = "Start Key: \t" + Convert.ToString(start_key); }
                }
            }
            if (index == 4)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(4);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (Enum.TryParse(txtinput2, true, out Keys _)) { Enum.TryParse(txtinput2, true, out swing_key); Config.SetValue<Keys>("General", "swing_key", swing_key); Config.Save(); item.Text = "Swing Key: \t" + Convert.ToString(swing_key); }
                }
            }
            if (index == 5)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(4);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (Enum.TryParse(txtinput2, true, out Keys _)) { Enum.TryParse(txtinput2, true, out teleport_key); Config.SetValue<Keys>("General", "teleport_key", teleport_key); Config.Save(); item.Text = "Ball Teleport Key (Ctrl + ): \t" + Convert.ToString(teleport_key); }
                }
            }
            if (index == 6)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(4);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (Enum.TryParse(txtinput2, true, out Keys _)) { Enum.TryParse(txtinput2, true, out camera_key); Config.SetValue<Keys>("General", "camera_key", camera_key); Config.Save(); item.Text = "Camera Key (Shift + ): \t" + Convert.ToString(camera_key); }
                }
            }
        }


        // Putt multiplier is limited to 1 to 20 and the putt club to 1 to 5, the five models
        // onKeyDown maps for putts.
        void onPuttSelect(UIMenu sender, UIMenuItem item, int index)
        {
            if (index == 0)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(4);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        if (Convert.ToInt32(txtinput2) >= 1 && Convert.ToInt32(txtinput2) <= 20)
                        {
                            putt_multiplier = Convert.ToInt32(txtinput2); Config.SetValue<Int32>("General", "putt_multiplier", putt_multiplier); Config.Save(); item.Text = "Putt Multiplier: \t" + Convert.ToString(putt_multiplier);
                        }
                    }
                }
            }
            if (index == 1)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(4);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        if (Convert.ToInt32(txtinput2) >= 1 && Convert.ToInt32(txtinput2) <= 5)
                        {
                            putt_custom_club = Convert.ToInt32(txtinput2); Config.SetValue<Int32>("General", "putt_custom_club", putt_custom_club); Config.Save(); item.Text = "Putt Custom Club: \t" + Convert.ToString(putt_custom_club);
                        }
                    }
                }
            }
        }


        // Checkbox flags are saved as soon as they change; onTick reads them on every tick.
        void onHitCheckboxChange(UIMenu sender, UIMenuCheckboxItem item, bool checked_)
        {
            if (item == newitem_hit_ped) { toggle_hit_ped = checked_; Config.SetValue<bool>("General", "toggle_hit_ped", toggle_hit_ped); Config.Save(); }
            if (item == newitem_hit_veh) { toggle_hit_veh = checked_; Config.SetValue<bool>("General", "toggle_hit_veh", toggle_hit_veh); Config.Save(); }
            if (item == newitem_hit_prop) { toggle_hit_prop = checked_; Config.SetValue<bool>("General", "toggle_hit_prop", toggle_hit_prop); Config.Save(); }
        }


        // Indices 2 to 4 are the X, Y and Z push values; 0, 1 and 5 are checkboxes handled by
        // onHitCheckboxChange.
        void onHitSelect(UIMenu sender, UIMenuItem item, int index)
        {
            if (index == 2)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(7);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        hit_pedveh_x = float.Parse(txtinput2); Config.SetValue<float>("General", "hit_pedveh_x", hit_pedveh_x); Config.Save(); item.Text = "Hit PedVeh Force X: \t" + Convert.ToString(hit_pedveh_x);
                    }
                }
            }
            if (index == 3)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(7);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        hit_pedveh_y = float.Parse(txtinput2); Config.SetValue<float>("General", "hit_pedveh_y", hit_pedveh_y); Config.Save(); item.Text = "Hit PedVeh Force Y: \t" + Convert.ToString(hit_pedveh_y);
                    }
                }
            }
            if (index == 4)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(7);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        hit_pedveh_z = float.Parse(txtinput2); Config.SetValue<float>("General", "hit_pedveh_z", hit_pedveh_z); Config.Save(); item.Text = "Hit PedVeh Force Z: \t" + Convert.ToString(hit_pedveh_z);
                    }
                }
            }
        }


        void onImpactCheckboxChange(UIMenu sender, UIMenuCheckboxItem item, bool checked_)
        {
            if (item == newitem_ball_impact) { toggle_ball_impact = checked_; Config.SetValue<bool>("General", "toggle_ball_impact", toggle_ball_impact); Config.Save(); }
            if (item == newitem_explode_audible) { explode_audible = checked_; Config.SetValue<bool>("General", "explode_audible", explode_audible); Config.Save(); }
            if (item == newitem_explode_invisible) { explode_invisible = checked_; Config.SetValue<bool>("General", "explode_invisible", explode_invisible); Config.Save(); }
        }


        // Impact type accepts only 0 or 1, where 1 adds an explosion. Explosion type accepts any
        // non-negative number, and onTick maps anything above 13 to the same explosion as 0.
        void onImpactSelect(UIMenu sender, UIMenuItem item, int index)
        {
            if (index == 1)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(4);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        if (Convert.ToInt32(txtinput2) == 0 || Convert.ToInt32(txtinput2) == 1)
                        {
                            ball_impact_type = Convert.ToInt32(txtinput2); Config.SetValue<float>("General", "ball_impact_type", ball_impact_type); Config.Save(); item.Text = "Impact Type: \t" + Convert.ToString(ball_impact_type);
                        }
                    }
                }
            }
            if (index == 2)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(7);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        ball_imp_x = float.Parse(txtinput2); Config.SetValue<float>("General", "ball_imp_x", ball_imp_x); Config.Save(); item.Text = "Impact Force X: \t" + Convert.ToString(ball_imp_x);
                    }
                }
            }
            if (index == 3)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(7);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        ball_imp_y = float.Parse(txtinput2); Config.SetValue<float>("General", "ball_imp_y", ball_imp_y); Config.Save(); item.Text = "Impact Force Y: \t" + Convert.ToString(ball_imp_y);
                    }
                }
            }
            if (index == 4)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(7);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        ball_imp_z = float.Parse(txtinput2); Config.SetValue<float>("General", "ball_imp_z", ball_imp_z); Config.Save(); item.Text = "Impact Force Z: \t" + Convert.ToString(ball_imp_z);
                    }
                }
            }
            if (index == 5)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(4);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        if (Convert.ToInt32(txtinput2) >= 0)
                        {
                            explosion_type = Convert.ToInt32(txtinput2); Config.SetValue<float>("General", "explosion_type", explosion_type); Config.Save(); item.Text = "Explosion Type: \t" + Convert.ToString(explosion_type);
                        }
                    }
                }
            }
            if (index == 6)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(4);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        explosion_radius = float.Parse(txtinput2); Config.SetValue<float>("General", "explosion_radius", explosion_radius); Config.Save(); item.Text = "Explosion Radius: \t" + Convert.ToString(explosion_radius);
                    }
                }
            }
            if (index == 7)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(4);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (float.TryParse(txtinput2, out _))
                    {
                        explode_cam_shake = float.Parse(txtinput2); Config.SetValue<float>("General", "explode_cam_shake", explode_cam_shake); Config.Save(); item.Text = "Explosion Cam Shake: \t" + Convert.ToString(explode_cam_shake);
                    }
                }
            }
        }


        void onPedCheckboxChange(UIMenu sender, UIMenuCheckboxItem item, bool checked_)
        {
            if (item == newitem_ped_hostile) { ped_hostile = checked_; Config.SetValue<bool>("General", "ped_hostile", ped_hostile); Config.Save(); }
            if (item == newitem_ped_ragdoll) { ped_ragdoll = checked_; Config.SetValue<bool>("General", "ped_ragdoll", ped_ragdoll); Config.Save(); }
        }


        // Damage accepts any whole number, while ragdoll time and type accept only non-negative
        // ones. All three apply to both club hits and ball impacts on peds.
        void onPedSelect(UIMenu sender, UIMenuItem item, int index)
        {
            if (index == 1)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(6);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        ped_damage = Convert.ToInt32(txtinput2); Config.SetValue<float>("General", "ped_damage", ped_damage); Config.Save(); item.Text = "Damage to Ped: \t" + Convert.ToString(ped_damage);
                    }
                }
            }
            if (index == 3)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(6);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        if (Convert.ToInt32(txtinput2) >= 0)
                        {
                            ped_ragdoll_time = Convert.ToInt32(txtinput2); Config.SetValue<float>("General", "ped_ragdoll_time", ped_ragdoll_time); Config.Save(); item.Text = "Ragdoll time: \t" + Convert.ToString(ped_ragdoll_time);
                        }
                    }
                }
            }
            if (index == 4)
            {
                GTA.Game.DisableAllControlsThisFrame(0);
                string txtinput2 = GTA.Game.GetUserInput(6);
                if (!String.IsNullOrEmpty(txtinput2))
                {
                    if (int.TryParse(txtinput2, out _))
                    {
                        if (Convert.ToInt32(txtinput2) >= 0)
                        {
                            ped_ragdoll_type = Convert.ToInt32(txtinput2); Config.SetValue<float>("General", "ped_ragdoll_type", ped_ragdoll_type); Config.Save(); item.Text = "Ragdoll type: \t" + Convert.ToString(ped_ragdoll_type);
                        }
                    }
                }
            }
        }


        // Handlers are attached only after every item exists, each to the submenu whose indices it
        // checks.
        newsub_customshot.OnItemSelect += onCustomShotSelect;
        newsub_random.OnItemSelect += onRandomSelect;
        newsub_water.OnItemSelect += onWaterSelect;
        newsub_morekeys.OnItemSelect += onKeysSelect;
        newsub_putt.OnItemSelect += onPuttSelect;
        newsub_hitped.OnCheckboxChange += onHitCheckboxChange;
        newsub_hitped.OnItemSelect += onHitSelect;
        newsub_ballimpact.OnCheckboxChange += onImpactCheckboxChange;
        newsub_ballimpact.OnItemSelect += onImpactSelect;
        newsub_pedballimpacthit.OnCheckboxChange += onPedCheckboxChange;
        newsub_pedballimpacthit.OnItemSelect += onPedSelect;
    }

    /// <summary>
    /// Adds a Reset item that restores shot type, force, hook/slice, draw/fade and ball height to
    /// their starting values, then rebuilds the menu and reopens it. If a club is held, it is
    /// removed and the player's tasks are cleared, the same as the second start key press.
    /// </summary>
    public void ResetForceHookHeightMenu(UIMenu menu)
    {
        UIMenuItem newitem = new UIMenuItem("Reset settings", "");
        void onResetSelect(UIMenu sender, UIMenuItem item, int index)
        {
            if (item == newitem)
            {
                ball_height = 0;
                hook_slice = 0;
                draw_fade = 0;
                force = 1;
                force_multiplier = 1;
                dbl_force_multiplier = 1;
                shot_type = 0;
                // A new pool replaces the current one, so every list is recreated at its first
                // entry, which matches the values just reset; loadCfg runs again inside
                // CustomSettingsMenu.
                createMenu();
                mainMenu.Visible = true;
                if (GolfClub != null && GolfClub.Exists())
                {
                    toggle = 0;
                    Ped PlayerPed = Game.Player.Character;
                    PlayerPed.Task.ClearAll();
                    Function.Call(GTA.Native.Hash.DELETE_ENTITY, GolfClub);
                    GolfClub.Delete();
                }
                UI.ShowSubtitle("Reset settings", 3000);
            }
        }
        menu.AddItem(newitem); menu.OnItemSelect += onResetSelect;
    }

    /// <summary>
    /// Creates a new pool and main menu, then adds the sections; the order of these calls is the
    /// order of items in the main menu.
    /// </summary>
    public void createMenu()
    {
        _menuPool = new MenuPool();
        mainMenu = new NativeUI.UIMenu("Golf Anywhere", "~b~Golf settings");
        _menuPool.Add(mainMenu);
        ShotTypeMenu(mainMenu);
        ForceMenu(mainMenu);
        FlagMenu(mainMenu);
        HookSliceMenu(mainMenu);
        FadeDrawMenu(mainMenu);
        BallHeightMenu(mainMenu);
        CustomSettingsMenu(mainMenu);
        ResetForceHookHeightMenu(mainMenu);
        _menuPool.RefreshIndex();
    }

    /// <summary>
    /// Reads every kept setting from scripts\golf_config.ini under General, using the given default
    /// when a key is missing, and keeps the ScriptSettings in Config for later saves. The main menu
    /// list values (shot type, force, hook/slice, draw/fade, height) are not read here and start
    /// from their field values.
    /// </summary>
    public void loadCfg()
    {
        Config = ScriptSettings.Load("scripts\\golf_config.ini");
        custom_force_x = Config.GetValue<float>("General", "custom_force_x", -1);
        custom_force_y = Config.GetValue<float>("General", "custom_force_y", -1);
        custom_force_z = Config.GetValue<float>("General", "custom_force_z", -1);
        custom_ball_fly_lim = Config.GetValue<Int32>("General", "custom_ball_fly_lim", 1000);
        custom_rot_x = Config.GetValue<float>("General", "custom_rot_x", 0);
        custom_rot_y = Config.GetValue<float>("General", "custom_rot_y", 0);
        custom_rot_z = Config.GetValue<float>("General", "custom_rot_z", 0);
        custom_club = Config.GetValue<Int32>("General", "custom_club", 0);
        ball_type = Config.GetValue<Int32>("General", "ball_type", 0);
        putt_multiplier = Config.GetValue<Int32>("General", "putt_multiplier", 1);
        putt_custom_club = Config.GetValue<Int32>("General", "putt_custom_club", 1);
        toggle_hit_ped = Config.GetValue<bool>("General", "toggle_hit_ped", false);
        toggle_hit_veh = Config.GetValue<bool>("General", "toggle_hit_veh", false);
        toggle_hit_prop = Config.GetValue<bool>("General", "toggle_hit_prop", false);
        ped_hostile = Config.GetValue<bool>("General", "ped_hostile", false);
        ped_damage = Config.GetValue<Int32>("General", "ped_damage", 0);
        ped_ragdoll = Config.GetValue<bool>("General", "ped_ragdoll", false);
        ped_ragdoll_time = Config.GetValue<Int32>("General", "ped_ragdoll_time", 0);
        ped_ragdoll_type = Config.GetValue<Int32>("General", "ped_ragdoll_type", 0);
        toggle_ball_impact = Config.GetValue<bool>("General", "toggle_ball_impact", false);
        ball_impact_type = Config.GetValue<Int32>("General", "ball_impact_type", 0);
        ball_imp_x = Config.GetValue<float>("General", "ball_imp_x", 0);
        ball_imp_y = Config.GetValue<float>("General", "ball_imp_y", 0);
        ball_imp_z = Config.GetValue<float>("General", "ball_imp_z", 0);
        explosion_type = Config.GetValue<Int32>("General", "explosion_type", 0);
        explosion_radius = Config.GetValue<float>("General", "explosion_radius", 0);
        explode_cam_shake = Config.GetValue<float>("General", "explode_cam_shake", 0);
        explode_audible = Config.GetValue<bool>("General", "explode_audible", false);
        explode_invisible = Config.GetValue<bool>("General", "explode_invisible", false);
        hit_pedveh_x = Config.GetValue<float>("General", "hit_pedveh_x", 0.1f);
        hit_pedveh_y = Config.GetValue<float>("General", "hit_pedveh_y", 0.0f);
        hit_pedveh_z = Config.GetValue<float>("General", "hit_pedveh_z", 0.1f);
        shot_magnifier = Config.GetValue<Int32>("General", "shot_magnifier", 1);
        custom_water_skip_x = Config.GetValue<float>("General", "custom_water_skip_x", 1);
        custom_water_skip_y = Config.GetValue<float>("General", "custom_water_skip_y", 0);
        custom_water_skip_z = Config.GetValue<float>("General", "custom_water_skip_z", 1);
        // The odds are read from the custom_water_skip_chance key, the same key onWaterSelect
        // writes.
        water_shot_odds = Config.GetValue<Int32>("General", "custom_water_skip_chance", 6);
        random_hit_x = Config.GetValue<Int32>("General", "random_hit_x", 0);
        random_hit_y = Config.GetValue<Int32>("General", "random_hit_y", 0);
        random_hit_z = Config.GetValue<Int32>("General", "random_hit_z", 0);
        menu_key = Config.GetValue<Keys>("General", "menu_key", Keys.J);
        add_ball_key = Config.GetValue<Keys>("General", "add_ball_key", Keys.NumPad7);
        del_ball_key = Config.GetValue<Keys>("General", "del_ball_key", Keys.L);
        start_key = Config.GetValue<Keys>("General", "start_key", Keys.NumPad1);
        swing_key = Config.GetValue<Keys>("General", "swing_key", Keys.NumPad3);
        teleport_key = Config.GetValue<Keys>("General", "teleport_key", Keys.NumPad9);
        camera_key = Config.GetValue<Keys>("General", "camera_key", Keys.O);
    }

    /// <summary>
    /// Subscribes the tick and key handlers, builds the menu, which already loads the ini, and then
    /// loads it once more.
    /// </summary>
    public MenuExample()
    {
        Tick += onTick;
        KeyDown += onKeyDown;
        createMenu();
        loadCfg();
    }

    /// <summary>
    /// One shared generator serves createRandom and the water roll made by the start key.
    /// </summary>
    Random random = new Random();
    /// <summary>
    /// Draws the random launch offsets. One sign, +1 or -1 from Next(0, 2)*2-1, is shared by all
    /// three axes. Each axis takes a whole number from 0 to its random_hit setting and divides it
    /// by 10. With random_hit_x 5, a draw of 3 and sign -1 give -0.3. An axis whose setting is
    /// negative keeps its previous value.
    /// </summary>
    private void createRandom()
    {
        int add_or_substract = random.Next(0, 2) * 2 - 1;
        if (random_hit_x >= 0)
        {
            random_final_x = random.Next(0, random_hit_x + 1);
            random_final_x = random_final_x * add_or_substract / 10;
        }
        // Wood, iron and wedge use 2.2, 1.2 and 0.4 as their forward base, so an offset below
        // minus that base would push the ball backward; such offsets become 0. Because && binds
        // tighter than ||, each shot type is paired with its own limit.
        if (shot_type == 0 && random_final_x < -2.2f || shot_type == 3 && random_final_x < -1.2f || shot_type == 4 && random_final_x < -0.4f)
        {
            random_final_x = 0;
        }
        if (random_hit_y >= 0)
        {
            random_final_y = random.Next(0, random_hit_y + 1);
            random_final_y = random_final_y * add_or_substract / 10;
        }
        if (random_hit_z >= 0)
        {
            random_final_z = random.Next(0, random_hit_z + 1);
            random_final_z = random_final_z * add_or_substract / 10;
        }
    }

    /// <summary>
    /// Called on each tick of a Custom shot. The end time is start_time plus 100 ms per
    /// force_multiplier step times shot_magnifier, plus 1000 ms per whole unit of random_final_x.
    /// Start 50000, multiplier 8, magnifier 1 and offset 0.3 (truncated to 0) give 50800. So force
    /// times custom_force_x, y and z is applied every tick for 800 ms.
    /// </summary>
    private void applyForceCustom()
    {
        time_force_limit = start_time + 100 * force_multiplier * shot_magnifier + ((int)(random_final_x) * 1000);
        int atleast_time = Game.GameTime + 100;
        if (Game.GameTime < atleast_time && Game.GameTime < time_force_limit)
        {
            if (GolfBall != null && GolfBall.Exists())
            {
                Function.Call(GTA.Native.Hash.APPLY_FORCE_TO_ENTITY_CENTER_OF_MASS, GolfBall, 1, force * custom_force_x, force * custom_force_y, force * custom_force_z, true, true, true, true);
            }
        }
    }

    /// <summary>
    /// Maps ball_type 0 to 3 to ball model names; any other value keeps the previous name. onTick
    /// calls it every tick, so a changed colour is used by the next prop created.
    /// </summary>
    private void BallType()
    {
        if (ball_type == 0)
        {
            ball_model = "prop_golf_ball";
        }
        if (ball_type == 1)
        {
            ball_model = "prop_golf_ball_p2";
        }
        if (ball_type == 2)
        {
            ball_model = "prop_golf_ball_p3";
        }
        if (ball_type == 3)
        {
            ball_model = "prop_golf_ball_p4";
        }
    }

    /// <summary>
    /// Tests whether melee's position lies inside v's oriented bounding box, grown by padding on
    /// each side. The offset from v is projected onto v's right, forward and up vectors and
    /// compared with the model extents. With minDim.Y -2.3, maxDim.Y 2.4 and padding 0.75, the
    /// forward coordinate must lie between -3.05 and 3.15. Only melee's centre point is tested,
    /// with padding standing in for its size. onTick uses it for props too.
    /// </summary>
    public static bool IsInsideVehicleOBB(
    Entity melee,
    Entity v,
    Vector3 minDim,
    Vector3 maxDim,
    Vector3 padding)
    {
        if (melee == null || !melee.Exists() || v == null || !v.Exists())
            return false;

        // vector from vehicle center to melee
        Vector3 local = melee.Position - v.Position;

        // vehicle axes
        Vector3 right = v.RightVector;
        Vector3 forward = v.ForwardVector;
        Vector3 up = v.UpVector;

        // project onto axes
        float x = Vector3.Dot(local, right);
        float y = Vector3.Dot(local, forward);
        float z = Vector3.Dot(local, up);

        // expand box by padding (melee bounds)
        float minX = minDim.X - padding.X;
        float maxX = maxDim.X + padding.X;
        float minY = minDim.Y - padding.Y;
        float maxY = maxDim.Y + padding.Y;
        float minZ = minDim.Z - padding.Z;
        float maxZ = maxDim.Z + padding.Z;

        return (x >= minX && x <= maxX && y >= minY && y <= maxY && z >= minZ && z <= maxZ);
    }

    /// <summary>
    /// Device of the last club sound. It starts idle, so the first playSound call passes the
    /// not-playing check.
    /// </summary>
    WaveOutEvent outputDevice = new WaveOutEvent();
    /// <summary>
    /// Plays the club sound for the current shot, picked by shot type and, for Custom, by club;
    /// clubs 3, 4, 6, 7 and 8 share iron.wav. A new sound starts only when the previous device has
    /// stopped, so a call during playback is dropped. Each device and reader is disposed in
    /// PlaybackStopped. Exceptions, such as a missing file or the empty name left when custom_club
    /// is outside 0 to 8, show as a subtitle.
    /// </summary>
    public void playSound()
    {
        try
        {
            string sound_file = "";
            if (shot_type == 0) { sound_file = "Wood.wav"; }
            else if (shot_type == 1) { sound_file = "Putt.wav"; }
            else if (shot_type == 3) { sound_file = "iron.wav"; }
            else if (shot_type == 4) { sound_file = "Wedge.wav"; }
            else if (shot_type == 2)
            {
                if (custom_club == 0) { sound_file = "iron.wav"; }
                else if (custom_club == 1) { sound_file = "Wedge.wav"; }
                else if (custom_club == 2) { sound_file = "Wood.wav"; }
                else if (custom_club == 5) { sound_file = "iron2.wav"; }
                else if (custom_club == 3 || custom_club == 4 || custom_club == 6 || custom_club == 7 || custom_club == 8)
                { sound_file = "iron.wav"; }
            }
            if (outputDevice == null || outputDevice.PlaybackState != PlaybackState.Playing)
            {
                AudioFileReader audioFile = new AudioFileReader("scripts\\golf_sounds\\" + sound_file);
                outputDevice = new WaveOutEvent();
                outputDevice.Init(audioFile);
                outputDevice.PlaybackStopped += (stopped, args) => { ((WaveOutEvent)stopped).Dispose(); audioFile.Dispose(); };
                outputDevice.Play();
                // During a club hit, this flag stops the hit loops in onTick from calling
                // playSound again on every tick.
                if (is_ped_hit == 1 || is_veh_hit == 1 || is_prop_hit == 1)
                {
                    stop_playing_ontick = 1;
                }
            }
        }
        catch (Exception ex)
        {
            UI.ShowSubtitle("Error: " + ex, 3000);
        }
    }

    /// <summary>
    /// Runs every frame. It drives the menus, keeps the ball camera attached and applies water
    /// skips. It removes the club after a swing, tracks touchdown and roll time, checks for a
    /// hole-in and continues Custom shot forces. Once a club has been created, it also scans all
    /// peds, vehicles and props for club hits and ball impacts.
    /// </summary>
    private void onTick(object sender, EventArgs e)
    {
        // ProcessMenus has to run every tick for NativeUI to draw the menus and raise their
        // events.
        _menuPool.ProcessMenus();
        // The load notifications show once, on the first tick.
        if (firstTime) { UI.Notify(ModName + " by " + Developer + " Loaded"); UI.Notify("- Special thanks to PlayerAlpha, PlayerBravo, PlayerCharlie, PlayerDelta, many others at gtaforums."); firstTime = false; }
        if (GolfBall != null)
        {
            // Runs every tick the ball reference is set, so the camera follows a ball replaced
            // after rolling.
            SetGolfCam();
        }
        BallType();
        // Skipping repeats every tick the ball is in water and the roll is within the odds; the X
        // and Z parts scale with force, Y does not.
        if (GolfBall != null && GolfBall.IsInWater && water_shot_chance <= water_shot_odds)
        {
            Function.Call(GTA.Native.Hash.APPLY_FORCE_TO_ENTITY, GolfBall, 1, (force) * custom_water_skip_x, custom_water_skip_y, (force) * custom_water_skip_z, 0, 0, 0, 0, true, true, true, false, true);
        }

        // The club prop is deleted 1500 ms after a swing. With no ball this is also where the
        // stage returns to 0, because the roll logic below needs a ball.
        if (anim_stage == 2 && Game.GameTime > hit_time + 1500 && GolfClub != null && GolfClub.Exists())
        {
            GolfClub.Delete();
            if (GolfBall == null)
            {
                anim_stage = 0;
            }
        }

        // Only the first tick below 1 m after being airborne stores the touchdown time, because
        // on_ground is nonzero afterwards. Rising above 1 m resets it, so each bounce restarts the
        // roll timer.
        if (on_ground == 0 && GolfBall != null && GolfBall.HeightAboveGround < 1.0f && anim_stage == 2)
        {
            on_ground = Game.GameTime;
            flight_start = 0;
        }
        else if (GolfBall != null && GolfBall.HeightAboveGround > 1.0f && anim_stage == 2)
        {
            on_ground = 0;
            flight_start = 1;
        }
        // Once the ball has been down longer than ball_roll_time, it is replaced by a fresh prop
        // at the same spot, which starts without the old one's motion. A wood shot at
        // force_multiplier 8 has ball_roll_time 2200, so the ball rolls for 2.2 s after its last
        // touchdown. hole_in keeps a sunk ball from being recreated.
        if (flight_start == 0 && GolfBall != null && GolfBall.HeightAboveGround < 1.0f && Game.GameTime > on_ground + ball_roll_time && anim_stage == 2 && hole_in == 0)
        {
            GTA.Math.Vector3 ball_pos = GolfBall.Position;
            GolfBall.Delete();
            GolfBall = World.CreateProp(ball_model, ball_pos, GTA.Game.Player.Character.Rotation, false, true);
            GolfBall.AddBlip();
            UI.ShowSubtitle("Ball stopped", 2000);
            on_ground = 0;
            // A Custom shot with a roll setting below 1200 ends the stage only once the club is
            // gone. All other shots end it at once, which lets the start key work again.
            if (shot_type == 2 && custom_ball_fly_lim < 1200)
            {
                if (GolfClub == null || !GolfClub.Exists()) { anim_stage = 0; }
            }
            else
            {
                anim_stage = 0;
            }
        }
        // Hole check, made on every tick while the ball, flag and hole all exist.
        if (GolfBall != null && GolfFlag != null && GolfHole != null && GolfBall.Exists() && GolfFlag.Exists() && GolfHole.Exists())
        {
            // Each axis difference is rounded to centimetres and must be at most 0.06. A ball at
            // (10.03, 5.00, 1.02) and a hole at (10.00, 5.05, 1.00) give 0.03, 0.05 and 0.02,
            // which counts as holed.
            BallHole_X = (float)Math.Abs(Math.Round(GolfBall.Position.X - GolfHole.Position.X, 2));
            BallHole_Y = (float)Math.Abs(Math.Round(GolfBall.Position.Y - GolfHole.Position.Y, 2));
            BallHole_Z = (float)Math.Abs(Math.Round(GolfBall.Position.Z - GolfHole.Position.Z, 2));
            if (BallHole_X <= 0.06 && BallHole_Y <= 0.06 && BallHole_Z <= 0.06)
            {
                try
                {
                    AudioFileReader audioFile = new AudioFileReader("scripts\\golf_sounds\\In_hole.wav");
                    // Each hole sound gets its own output device, so it plays even while a club
                    // sound is still going. Both are released when it stops.
                    WaveOutEvent holeDevice = new WaveOutEvent();
                    holeDevice.Init(audioFile);
                    holeDevice.PlaybackStopped += (stopped, args) => { holeDevice.Dispose(); audioFile.Dispose(); };
                    holeDevice.Play();
                }
                catch (Exception ex)
                {
                    UI.ShowSubtitle("Error: " + ex, 3000);
                }
                // The ball is snapped onto the hole, marked as in and deleted. It then no longer
                // exists, so this block does not repeat.
                GolfBall.Position = GolfHole.Position;
                hole_in = 1;
                UI.ShowSubtitle("Ball is in hole!", 2000);
                GolfBall.Delete();
            }
        }
        // start_time is nonzero only from a Custom launch until the ball is deleted.
        if (shot_type == 2 && anim_stage == 2 && GolfBall != null && GolfBall.Exists() && start_time != 0)
        {
            applyForceCustom();
        }
        
        // All peds, vehicles and props are fetched on every tick, whether or not any hit or impact
        // option is enabled.
        GTA.Ped[] Peds = World.GetAllPeds();
        GTA.Vehicle[] Vehs = World.GetAllVehicles();
        GTA.Prop[] Props = World.GetAllProps();
        GTA.Ped player = GTA.Game.Player.Character;
        // GolfClub is never set back to null, so once a club has been created this scan runs on
        // every tick.
        if (GolfClub != null)
        {
            foreach (GTA.Ped ped in Peds)
            {
                if (toggle_hit_ped)
                {
                    // A club hit counts only after a swing without a ball (stage 2 with GolfBall
                    // null), when the club lies in a 1.3 m cube centred on a ped other than the
                    // player. ped_hit_time is renewed on each tick the club stays inside the cube.
                    if (GolfBall == null && anim_stage == 2 && GolfClub.IsInArea(ped.Position - new Vector3(0.65f, 0.65f, 0.65f), ped.Position + new Vector3(0.65f, 0.65f, 0.65f)) && ped != player)
                    {
                        ped_hit_time = Game.GameTime;
                        is_ped_hit = 1;
                        HitPed = ped;
                        UI.ShowSubtitle("Club hit ped", 1000);
                    }
                    // Plays the sound and draws fresh random offsets for the hit; after playSound
                    // has started, stop_playing_ontick blocks repeats.
                    if (is_ped_hit == 1 && stop_playing_ontick == 0) { playSound(); createRandom(); }
                    // From 10 ms after the hit, the struck ped is pushed on every tick. The reset
                    // branch below is reached only on iterations over other peds, after
                    // force_multiplier*100 ms have passed.
                    if (Game.GameTime > ped_hit_time + 10 && is_ped_hit == 1 && ped != player && ped == HitPed)
                    {
                        // fwd is the player's left side, flattened and normalized; right is
                        // WorldUp × fwd, horizontal and perpendicular to it.
                        GTA.Math.Vector3 fwd = GTA.Game.Player.Character.RightVector * -1.0f;
                        fwd.Z = 0.0f;
                        fwd.Normalize();
                        GTA.Math.Vector3 right = GTA.Math.Vector3.Cross(GTA.Math.Vector3.WorldUp, fwd);
                        right.Normalize();
                        // The sideways factor is the Hit PedVeh Force Y setting, or 1 when that is 0
                        // and hook_slice is nonzero, so the hook or slice still pushes sideways.
                        float side_hit_pedveh_y;
                        if (hit_pedveh_y == 0.0f && hook_slice != 0) { side_hit_pedveh_y = 1.0f; }
                        else { side_hit_pedveh_y = hit_pedveh_y; }
                        // ball_height 0 is turned into 1 here, and the field keeps that value
                        // afterwards.
                        if (ball_height == 0) { ball_height = 1; }
                        // Worked values: ball_height 1 gives -0.49, so with hit_pedveh_z 0.1 and
                        // no random Z, val_z is -0.049, which WorldDown turns into an upward
                        // 0.049. hook_slice 9 gives 1.9, and with hit_pedveh_y 0 the side factor
                        // is 1, so val_y is 1.9.
                        float height_hit_pedveh_z = -0.5f + ball_height * 0.01f;
                        float hook_hit_pedveh_y = 1.0f + hook_slice * 0.1f;
                        // The random X offset is made non-negative, so it can only add to the push
                        // along fwd.
                        if (random_final_x < 0) { random_final_x = random_final_x * -1; }
                        GTA.Math.Vector3 up = GTA.Math.Vector3.WorldDown;
                        float val_y = side_hit_pedveh_y * hook_hit_pedveh_y + random_final_y * 0.1f;
                        float val_z = height_hit_pedveh_z * hit_pedveh_z + random_final_z * 0.1f;
                        float val_x = hit_pedveh_x + random_final_x * 0.1f;
                        var combinedVelocity = fwd * val_x + up * val_z + right * val_y;
                        // The sum is scaled by force and then divided by 10 when applied.
                        combinedVelocity = combinedVelocity * force;
                        HitPed.ApplyForce(combinedVelocity / 10);
                        if (ped_ragdoll)
                        {
                            Function.Call(Hash.SET_PED_TO_RAGDOLL, HitPed, ped_ragdoll_time, ped_ragdoll_time, ped_ragdoll_type);
                        }
                    }
                    else if (Game.GameTime > ped_hit_time + force_multiplier * 100 && is_ped_hit == 1)
                    {
                        // When the window ends, the flag clears and the hostile and damage options
                        // are applied once to the struck ped.
                        is_ped_hit = 0;
                        if (ped_hostile) { HitPed.Task.FightAgainst(player); }
                        if (ped_damage != 0) { HitPed.ApplyDamage(ped_damage); }
                    }
                }
                // Ball impact is a moving ball within 0.25 m on each axis of a non-player ped. It
                // runs on every tick the ball stays inside, so the push, damage and ragdoll
                // repeat, and an explosion is added each tick when enabled.
                if (toggle_ball_impact && GolfBall != null && GolfBall.IsInArea(ped.Position - new Vector3(0.25f, 0.25f, 0.25f), ped.Position + new Vector3(0.25f, 0.25f, 0.25f)) && ped != player && GolfBall.Velocity != Vector3.Zero)
                {
                    if (ball_impact_type == 1)
                    {
                        // explosion_type values outside 0 to 13 fall through to the same explosion
                        // as 0.
                        GTA.ExplosionType GolfExplosion = GTA.ExplosionType.Grenade;
                        if (explosion_type == 0) { GolfExplosion = GTA.ExplosionType.Bullet; }
                        else if (explosion_type == 1) { GolfExplosion = GTA.ExplosionType.Boat; }
                        else if (explosion_type == 2) { GolfExplosion = GTA.ExplosionType.Blimp; }
                        else if (explosion_type == 3) { GolfExplosion = GTA.ExplosionType.Molotov1; }
                        else if (explosion_type == 4) { GolfExplosion = GTA.ExplosionType.Flare; }
                        else if (explosion_type == 5) { GolfExplosion = GTA.ExplosionType.GasCanister2; }
                        else if (explosion_type == 6) { GolfExplosion = GTA.ExplosionType.SmokeG; }
                        else if (explosion_type == 7) { GolfExplosion = GTA.ExplosionType.SmokeGL; }
                        else if (explosion_type == 8) { GolfExplosion = GTA.ExplosionType.FireWork; }
                        else if (explosion_type == 9) { GolfExplosion = GTA.ExplosionType.Flame; }
                        else if (explosion_type == 10) { GolfExplosion = GTA.ExplosionType.Steam; }
                        else if (explosion_type == 11) { GolfExplosion = GTA.ExplosionType.WaterHydrant; }
                        else if (explosion_type == 12) { GolfExplosion = GTA.ExplosionType.Extinguisher; }
                        else if (explosion_type == 13) { GolfExplosion = GTA.ExplosionType.Blimp2; }
                        else { GolfExplosion = GTA.ExplosionType.Bullet; }
                        World.AddExplosion(GolfBall.Position, GolfExplosion, explosion_radius, explode_cam_shake, explode_audible, explode_invisible);
                    }

                    // The ped's own horizontal frame is used, so the push depends on where the ped
                    // faces: ball_imp_x pushes it backward, ball_imp_y to its right and ball_imp_z
                    // up.
                    GTA.Math.Vector3 worldUp = GTA.Math.Vector3.WorldUp;

                    // Horizontal forward of the ped
                    GTA.Math.Vector3 pedForward = ped.ForwardVector;
                    pedForward = pedForward - worldUp * GTA.Math.Vector3.Dot(pedForward, worldUp); // remove vertical part
                    if (pedForward.LengthSquared() < 1e-6f)
                        pedForward = GTA.Math.Vector3.Normalize(new GTA.Math.Vector3(1.0f, 0.0f, 0.0f)); // default if degenerate
                    else
                        pedForward = GTA.Math.Vector3.Normalize(pedForward);

                    // Horizontal right of the ped
                    GTA.Math.Vector3 pedRight = GTA.Math.Vector3.Normalize(GTA.Math.Vector3.Cross(pedForward, worldUp));

                    // Up remains world Z
                    GTA.Math.Vector3 pedUp = worldUp;

                    // Velocity in ped local space
                    GTA.Math.Vector3 worldVelocity =
                        pedForward * ball_imp_x * -1 +
                        pedRight * ball_imp_y +
                        pedUp * ball_imp_z;

                    // Scaled by force and divided by 10, like the club push.
                    worldVelocity = worldVelocity * force;

                    ped.ApplyForce(worldVelocity / 10);

                    if (ped_hostile) { ped.Task.FightAgainst(player); }
                    if (ped_damage != 0) { ped.ApplyDamage(ped_damage); }
                    if (ped_ragdoll)
                    {
                        Function.Call(Hash.SET_PED_TO_RAGDOLL, ped, ped_ragdoll_time, ped_ragdoll_time, ped_ragdoll_type);
                    }
                }
            }

            // Each vehicle's model extents are fetched through natives on every tick, for both the
            // club test and the ball test.
            foreach (GTA.Vehicle v in Vehs)
            {
                // model and model dimensions
                Hash model = Function.Call<Hash>(Hash.GET_ENTITY_MODEL, v);
                var dimMax = new OutputArgument();
                var dimMin = new OutputArgument();
                Function.Call(Hash.GET_MODEL_DIMENSIONS, (int)model, dimMin, dimMax);
                Vector3 modelMin = dimMin.GetResult<Vector3>();
                Vector3 modelMax = dimMax.GetResult<Vector3>();

                Vector3 MeleePadding = new Vector3(0.75f, 0.75f, 0.75f);

                // A club hit on a vehicle uses the oriented box with 0.75 m padding. Unlike peds,
                // veh_hit_time is taken only at first contact, so the window does not grow while
                // the club stays inside.
                if (toggle_hit_veh)
                {
                    if (GolfBall == null && anim_stage == 2 && IsInsideVehicleOBB(GolfClub, v, modelMin, modelMax, MeleePadding))
                    {
                        UI.ShowSubtitle("Club hit Vehicle", 1000);
                        is_veh_hit = 1;
                        if (veh_hit_time == 0)
                        {
                            veh_hit_time = Game.GameTime;
                        }
                        HitVeh = v;
                    }
                    if (is_veh_hit == 1 && stop_playing_ontick == 0) { playSound(); createRandom(); }
                    // The push starts 94 ms after contact and repeats every tick for the struck
                    // vehicle. It ends on a later iteration over another vehicle once
                    // force_multiplier*100 ms have passed: multiplier 1 gives 94 to 100 ms, and
                    // multiplier 8 gives 94 to 800 ms.
                    if (Game.GameTime >= veh_hit_time + 94 && is_veh_hit == 1 && v == HitVeh)
                    {
                        GTA.Math.Vector3 fwd = GTA.Game.Player.Character.RightVector * -1.0f;
                        fwd.Z = 0.0f;
                        fwd.Normalize();
                        GTA.Math.Vector3 right = GTA.Math.Vector3.Cross(GTA.Math.Vector3.WorldUp, fwd);
                        right.Normalize();
                        float side_hit_pedveh_y;
                        if (hit_pedveh_y == 0.0f && hook_slice != 0) { side_hit_pedveh_y = 1.0f; }
                        else { side_hit_pedveh_y = hit_pedveh_y; }
                        if (ball_height == 0) { ball_height = 1; }
                        float height_hit_pedveh_z = -0.5f + ball_height * 0.01f;
                        float hook_hit_pedveh_y = 1.0f + hook_slice * 0.1f;
                        if (random_final_x < 0) { random_final_x = random_final_x * -1; }
                        GTA.Math.Vector3 up = GTA.Math.Vector3.WorldDown;
                        float val_y = side_hit_pedveh_y * hook_hit_pedveh_y + random_final_y * 0.1f;
                        float val_z = height_hit_pedveh_z * hit_pedveh_z + random_final_z * 0.1f;
                        float val_x = hit_pedveh_x + random_final_x * 0.1f;
                        var combinedVelocity = fwd * val_x + up * val_z + right * val_y;
                        combinedVelocity = combinedVelocity * force;
                        v.ApplyForce(combinedVelocity / 10);
                    }
                    else if (Game.GameTime > veh_hit_time + force_multiplier * 100 && is_veh_hit == 1)
                    {
                        // Clearing veh_hit_time lets the next contact record a new start time.
                        is_veh_hit = 0;
                        veh_hit_time = 0;
                    }
                }

                // Ball impact with a vehicle uses the same box test with 0.5 m padding and needs
                // the ball to be moving.
                Vector3 BallPadding = new Vector3(0.5f, 0.5f, 0.5f);
                if (toggle_ball_impact && GolfBall != null && IsInsideVehicleOBB(GolfBall, v, modelMin, modelMax, BallPadding) && GolfBall.Velocity != Vector3.Zero)
                {
                    if (ball_impact_type == 1)
                    {
                        GTA.ExplosionType GolfExplosion = GTA.ExplosionType.Grenade;
                        if (explosion_type == 0) { GolfExplosion = GTA.ExplosionType.Bullet; }
                        else if (explosion_type == 1) { GolfExplosion = GTA.ExplosionType.Boat; }
                        else if (explosion_type == 2) { GolfExplosion = GTA.ExplosionType.Blimp; }
                        else if (explosion_type == 3) { GolfExplosion = GTA.ExplosionType.Molotov1; }
                        else if (explosion_type == 4) { GolfExplosion = GTA.ExplosionType.Flare; }
                        else if (explosion_type == 5) { GolfExplosion = GTA.ExplosionType.GasCanister2; }
                        else if (explosion_type == 6) { GolfExplosion = GTA.ExplosionType.SmokeG; }
                        else if (explosion_type == 7) { GolfExplosion = GTA.ExplosionType.SmokeGL; }
                        else if (explosion_type == 8) { GolfExplosion = GTA.ExplosionType.FireWork; }
                        else if (explosion_type == 9) { GolfExplosion = GTA.ExplosionType.Flame; }
                        else if (explosion_type == 10) { GolfExplosion = GTA.ExplosionType.Steam; }
                        else if (explosion_type == 11) { GolfExplosion = GTA.ExplosionType.WaterHydrant; }
                        else if (explosion_type == 12) { GolfExplosion = GTA.ExplosionType.Extinguisher; }
                        else if (explosion_type == 13) { GolfExplosion = GTA.ExplosionType.Blimp2; }
                        else { GolfExplosion = GTA.ExplosionType.Bullet; }
                        World.AddExplosion(GolfBall.Position, GolfExplosion, explosion_radius, explode_cam_shake, explode_audible, explode_invisible);
                    }

                    // The push uses the vehicle's horizontal frame, scaled by force and divided by
                    // 10 as for peds; vehicles get no damage or hostility options.
                    GTA.Math.Vector3 worldUp = GTA.Math.Vector3.WorldUp;

                    // Horizontal forward of the vehicle
                    GTA.Math.Vector3 vehForward = v.ForwardVector;
                    vehForward = vehForward - worldUp * GTA.Math.Vector3.Dot(vehForward, worldUp); // remove vertical part
                    if (vehForward.LengthSquared() < 1e-6f)
                        vehForward = GTA.Math.Vector3.Normalize(new GTA.Math.Vector3(1.0f, 0.0f, 0.0f)); // default if degenerate
                    else
                        vehForward = GTA.Math.Vector3.Normalize(vehForward);

                    // Horizontal right of the vehicle
                    GTA.Math.Vector3 vehRight = GTA.Math.Vector3.Normalize(GTA.Math.Vector3.Cross(vehForward, worldUp));

                    // Up remains world Z
                    GTA.Math.Vector3 vehUp = worldUp;

                    // Velocity in vehicle local space
                    GTA.Math.Vector3 worldVelocity =
                        vehForward * ball_imp_x * -1 +
                        vehRight * ball_imp_y +
                        vehUp * ball_imp_z;

                    worldVelocity = worldVelocity * force;

                    v.ApplyForce(worldVelocity / 10);

                }

            }

            // Props go through the same model-extent box test as vehicles, without a ball-impact
            // branch.
            foreach (GTA.Prop p in Props)
            {
                Hash model = Function.Call<Hash>(Hash.GET_ENTITY_MODEL, p);
                var dimMax = new OutputArgument();
                var dimMin = new OutputArgument();
                Function.Call(Hash.GET_MODEL_DIMENSIONS, (int)model, dimMin, dimMax);
                Vector3 modelMin = dimMin.GetResult<Vector3>();
                Vector3 modelMax = dimMax.GetResult<Vector3>();

                Vector3 MeleePadding = new Vector3(0.75f, 0.75f, 0.75f);

                if (toggle_hit_prop)
                {
                    if (GolfBall == null && anim_stage == 2 && IsInsideVehicleOBB(GolfClub, p, modelMin, modelMax, MeleePadding))
                    {
                        // Only entities whose native type code is 3 count, and the club is
                        // excluded because it lies inside its own box. The ball cannot match,
                        // since this path needs GolfBall to be null.
                        if (Function.Call<int>(GTA.Native.Hash.GET_ENTITY_TYPE, p) == 3 && p != GolfClub) {
                            UI.ShowSubtitle("Club hit Prop", 1000);
                            is_prop_hit = 1;
                            if (prop_hit_time == 0)
                            {
                                prop_hit_time = Game.GameTime;
                            }
                            HitProp = p;
                        }
                    }
                    if (is_prop_hit == 1 && stop_playing_ontick == 0) { playSound(); createRandom(); }
                    // Uses the same 94 ms start and force_multiplier*100 ms window as vehicles.
                    if (Game.GameTime >= prop_hit_time + 94 && is_prop_hit == 1 && p == HitProp)
                    {

                        GTA.Math.Vector3 fwd = GTA.Game.Player.Character.RightVector * -1.0f;
                        fwd.Z = 0.0f;
                        fwd.Normalize();
                        GTA.Math.Vector3 right = GTA.Math.Vector3.Cross(GTA.Math.Vector3.WorldUp, fwd);
                        right.Normalize();
                        float side_hit_pedveh_y;
                        if (hit_pedveh_y == 0.0f && hook_slice != 0) { side_hit_pedveh_y = 1.0f; }
                        else { side_hit_pedveh_y = hit_pedveh_y; }
                        if (ball_height == 0) { ball_height = 1; }
                        float height_hit_pedveh_z = -0.5f + ball_height * 0.01f;
                        float hook_hit_pedveh_y = 1.0f + hook_slice * 0.1f;
                        if (random_final_x < 0) { random_final_x = random_final_x * -1; }
                        GTA.Math.Vector3 up = GTA.Math.Vector3.WorldDown;
                        float val_y = side_hit_pedveh_y * hook_hit_pedveh_y + random_final_y * 0.1f;
                        float val_z = height_hit_pedveh_z * hit_pedveh_z + random_final_z * 0.1f;
                        float val_x = hit_pedveh_x + random_final_x * 0.1f;
                        var combinedVelocity = fwd * val_x + up * val_z + right * val_y;
                        combinedVelocity = combinedVelocity * force;
                        p.ApplyForce(combinedVelocity / 10);
                    }
                    else if (Game.GameTime > prop_hit_time + force_multiplier * 100 && is_prop_hit == 1)
                    {
                        is_prop_hit = 0;
                        prop_hit_time = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places a camera beside the ball, offset from its model bounds: the minimum X moved a further
    /// 1 m, the maximum Y, and 0.25 m up. It is turned to the player's rotation plus 90 degrees of
    /// yaw. Each call re-attaches it, so it follows a ball prop replaced after rolling. The camera
    /// is shown only once Shift+camera_key makes it the rendering camera.
    /// </summary>
    private void SetGolfCam()
    {
        GolfBall.Model.GetDimensions(out MinDimensions, out MaxDimensions);

        GTA.Math.Vector3 CamPos = new GTA.Math.Vector3(MinDimensions.X, MaxDimensions.Y, 0.25f);

        GTA.Math.Vector3 offset = new GTA.Math.Vector3(-1.0f, 0.0f, 0.0f);
        CamPos += offset;

        // The camera is created once per ball and destroyed when the ball is deleted, so a new ball
        // gets a new camera.
        if(BallCam == null) { BallCam = World.CreateCamera(GTA.Math.Vector3.Zero, GolfBall.Rotation, 50.0f); }

        BallCam.AttachTo(GolfBall, CamPos);
        GTA.Math.Vector3 yaw = new GTA.Math.Vector3(0.0f, 0.0f, 90.0f);
        BallCam.Rotation = GTA.Game.Player.Character.Rotation + yaw;
    }

    /// <summary>
    /// Converts a rotation in degrees into a unit direction: Z is the heading, X the pitch, and Y
    /// is ignored. With Z 90 and X 0, sin 90 gives X -1 and cos 90 gives Y 0, so the result is (-1,
    /// 0, 0). onKeyDown uses it to find the point 1 m ahead of the player.
    /// </summary>
    private static GTA.Math.Vector3 RotationToDirection(GTA.Math.Vector3 rotation)
    {
        var radiansZ = rotation.Z * 0.0174532924f;
        var radiansX = rotation.X * 0.0174532924F;
        var num = Math.Abs((float)Math.Cos(radiansX));

        return new GTA.Math.Vector3
        {
            X = (float)(-Math.Sin(radiansZ) * num),
            Y = (float)(Math.Cos(radiansZ) * num),
            Z = (float)Math.Sin(radiansX),
        };
    }

    /// <summary>
    /// Handles every key press: menu, camera, teleport, ball delete, club equip, the two-press
    /// swing and ball drop. The club model and animation names are chosen first from the shot type
    /// and club settings, so each branch below uses the current choice. A connecting swing holds
    /// this handler in Wait calls while its impulses are applied.
    /// </summary>
    private void onKeyDown(object sender, KeyEventArgs e)
    {
        // IsAnyMenuOpen is true while the main menu is showing, so this key only ever opens the
        // menu.
        if (e.KeyCode == menu_key && e.Modifiers == Keys.Shift && !_menuPool.IsAnyMenuOpen())
        {
            mainMenu.Visible = !mainMenu.Visible;
        }
        GTA.Ped PlayerPed = GTA.Game.Player.Character;

        // Absolute per-axis distances between player and ball and their pairwise sums, used by the
        // swing range check. Without a ball they stay -1, which no window accepts.
        double X = -1;
        double Y = -1;
        double Z = -1;
        double XY = -1;
        double YZ = -1;
        double XZ = -1;
        double XYZ = -1;

        String Club = "";
        String Idle = "";
        String ForwardStanceIdle = "";
        String ForwardStanceAction = "";
        String cAnimDict = "";

        // This is the default dictionary for the swing action; the putt with the wood and Custom
        // clubs 1, 4, 7 and 8 switch it to mini@golf. The idle and stance animations always come
        // from mini@golf.
        cAnimDict = "mini@golfai";
        if (shot_type == 0)
        {
            Club = "prop_golf_wood_01";
            Idle = "wood_idle_c";
            ForwardStanceIdle = "wood_swing_idle";
            ForwardStanceAction = "wood_swing_action";
        }
        else if (shot_type == 1)
        {
            // Picks the putt club model from putt_custom_club; only 3 changes the animations, to
            // the high putt set.
            if (putt_custom_club == 1) { Club = "prop_golf_putter_01"; }
            else if (putt_custom_club == 5) { Club = "w_me_gclub"; }
            else if (putt_custom_club == 4) { Club = "prop_golf_iron_01"; }
            else if (putt_custom_club == 3) { Club = "prop_golf_wood_01"; }
            else if (putt_custom_club == 2) { Club = "prop_golf_pitcher_01"; }
            if (putt_custom_club == 3)
            {
                Idle = "putt_idle_high_b";
                ForwardStanceIdle = "putt_idle_high";
                ForwardStanceAction = "putt_action_high";
                cAnimDict = "mini@golf";
            }
            else
            {
                Idle = "putt_idle_b";
                ForwardStanceIdle = "putt_idle";
                ForwardStanceAction = "putt_action";
            }
        }
        else if (shot_type == 2)
        {
            // Maps Custom clubs 0 to 8 to models, with other values falling back to the putter.
            // Clubs 4, 7 and 8 use wedge stance animations from mini@golf, and the rest use iron
            // ones, with club 1 taking the low iron action.
            if (custom_club == 0) { Club = "prop_golf_iron_01"; }
            else if (custom_club == 1) { Club = "prop_golf_pitcher_01"; }
            else if (custom_club == 2) { Club = "prop_golf_wood_01"; }
            else if (custom_club == 3) { Club = "prop_golf_putter_01"; }
            else if (custom_club == 4) { Club = "w_me_bat"; }
            else if (custom_club == 5) { Club = "w_me_gclub"; }
            else if (custom_club == 6) { Club = "prop_pool_cue"; }
            else if (custom_club == 7) { Club = "p_cs_bbbat_01"; }
            else if (custom_club == 8) { Club = "w_me_nightstick"; }
            else { Club = "prop_golf_putter_01"; }
            if (custom_club != 4 && custom_club != 7 && custom_club != 8)
            {
                if (custom_club == 1)
                {
                    Idle = "wedge_idle_c";
                    ForwardStanceAction = "iron_swing_action_low";
                }
                else if (custom_club == 2)
                {
                    Idle = "iron_idle_high_c";
                    ForwardStanceAction = "iron_swing_action";
                }
                else
                {
                    Idle = "iron_idle_c";
                    ForwardStanceAction = "iron_swing_action";
                }
                ForwardStanceIdle = "iron_swing_idle";
            }
            if (custom_club == 1 || custom_club == 4 || custom_club == 7 || custom_club == 8) { cAnimDict = "mini@golf"; }
            if (custom_club == 4 || custom_club == 7)
            {
                Idle = "wedge_idle_c";
                ForwardStanceIdle = "wedge_swing_idle";
            }
            if (custom_club == 8)
            {
                Idle = "wedge_idle_low_c";
                ForwardStanceIdle = "wedge_swing_idle_low";
            }
            if (custom_club == 4 || custom_club == 7 || custom_club == 8) { ForwardStanceAction = "wedge_swing_action_low"; }
        }
        else if (shot_type == 3)
        {
            Club = "prop_golf_iron_01";
            Idle = "iron_idle_c";
            ForwardStanceIdle = "iron_swing_idle";
            ForwardStanceAction = "iron_swing_action";
        }
        else if (shot_type == 4)
        {
            Club = "prop_golf_pitcher_01";
            Idle = "wedge_idle_c";
            ForwardStanceIdle = "wedge_swing_idle";
            ForwardStanceAction = "wedge_swing_action";
        }

        if (GolfBall != null)
        {
            // Rounding before taking the absolute value keeps the distances to centimetres.
            X = Math.Abs(Math.Round(PlayerPed.Position.X - GolfBall.Position.X, 2));
            Y = Math.Abs(Math.Round(PlayerPed.Position.Y - GolfBall.Position.Y, 2));
            Z = Math.Abs(Math.Round(PlayerPed.Position.Z - GolfBall.Position.Z, 2));
            XY = X + Y;
            YZ = Y + Z;
            XZ = X + Z;
            XYZ = X + Y + Z;
        }

        // Switches between the ball camera and the normal view while a ball exists.
        if (GolfBall != null && GolfBall.Exists() && e.KeyCode == camera_key && e.Modifiers == Keys.Shift)
        {
            if (camera_type == 0)
            {
                camera_type = 1;
                World.RenderingCamera = BallCam;
            }
            else if (camera_type == 1)
            {
                camera_type = 0;
                World.RenderingCamera = null;
            }
        }
        if (GolfBall != null && GolfBall.Exists() && e.KeyCode == teleport_key && e.Modifiers == Keys.Control)
        {
            PlayerPed.Position = GolfBall.Position;
        }
        if (e.KeyCode == del_ball_key && e.Modifiers == Keys.Shift && GolfBall != null)
        {
            // The camera is destroyed with the ball so SetGolfCam creates a new one for the next
            // ball. start_time 0 stops applyForceCustom.
            GolfBall.Delete(); GolfBall = null; World.RenderingCamera = null; BallCam?.Destroy(); BallCam = null;
            start_time = 0;
            UI.ShowSubtitle("Ball removed", 5000);
        }
        // The start key is ignored mid-shot. Each press rolls a new water chance from 1 to 9 and
        // re-arms the club sound, then equips or removes the club.
        if (e.KeyCode == start_key && anim_stage != 2)
        {
            anim_stage = 0;
            water_shot_chance = random.Next(1, 10);
            stop_playing_ontick = 0;
            if (toggle == 0)
            {
                // The club prop is attached to the right hand below, and the idle animation loops
                // until the swing key moves to the stance.
                GolfClub = World.CreateProp(Club, PlayerPed.Position, false, false);
                toggle = 1;
                PlayerPed.Task.PlayAnimation("mini@golf", Idle, 1f, -1, true, 1f);

                // Custom clubs 4 to 8 get a 200 degree rotation at the hand, putters other than
                // the pitcher get per-model offsets, and everything else attaches with no offset.
                if (custom_club >= 4 && custom_club <= 8 && shot_type == 2)
                {
                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, GolfClub, PlayerPed, PlayerPed.GetBoneIndex(Bone.PH_R_Hand), 0.000f + 0, 0f, 0f, 0f, 200f, 0f, false, false, false, false, 2, true);
                }
                else if (shot_type == 1 && putt_custom_club != 2)
                {
                    float offset_x = 0.0f;
                    float offset_y = 0.0f;
                    float rot = 0.0f;
                    int is_female = 0;
                    // The extra offsets apply only to female peds whose model is none of the five
                    // listed.
                    if (PlayerPed.Model != PedHash.FreemodeFemale01 && PlayerPed.Model != PedHash.FreemodeMale01 && PlayerPed.Model != PedHash.Michael && PlayerPed.Model != PedHash.Franklin && PlayerPed.Model != PedHash.Trevor && PlayerPed.Gender == Gender.Female)
                    { is_female = 1; }

                    if (putt_custom_club == 5)
                    {
                        if (is_female == 1)
                        {
                            offset_x = 0.020f;
                            offset_y = 0.030f;
                            rot = 5f;
                        }
                        Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, GolfClub, PlayerPed, PlayerPed.GetBoneIndex(Bone.PH_R_Hand), 0.000f + offset_x, 0f, 0.050f + offset_y, 0f, 195f + rot, 0f, false, false, false, false, 2, true);
                    }
                    else if (putt_custom_club == 4)
                    {
                        if (is_female == 1)
                        {
                            offset_x = 0.020f;
                            offset_y = 0.0f;
                            rot = 5f;
                        }
                        Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, GolfClub, PlayerPed, PlayerPed.GetBoneIndex(Bone.PH_R_Hand), 0.000f + offset_x, 0f, 0.075f + offset_y, 0f, -5f + rot, 0f, false, false, false, false, 2, true);
                    }
                    else if (putt_custom_club == 3)
                    {
                        if (is_female == 1)
                        {
                            offset_x = 0.020f;
                            offset_y = 0.030f;
                            rot = 2f;
                        }
                        Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, GolfClub, PlayerPed, PlayerPed.GetBoneIndex(Bone.PH_R_Hand), 0.000f + offset_x, 0f, 0f + offset_y, 0f, -7f + rot, 0f, false, false, false, false, 2, true);
                    }
                    else if (putt_custom_club == 1)
                    {
                        if (is_female == 1)
                        {
                            offset_x = 0.020f;
                            offset_y = 0.050f;
                            rot = 0f;
                        }
                        Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, GolfClub, PlayerPed, PlayerPed.GetBoneIndex(Bone.PH_R_Hand), 0.000f + offset_x, 0f, 0f + offset_y, 0f, 0f + rot, 0f, false, false, false, false, 2, true);
                    }
                }
                else
                {
                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, GolfClub, PlayerPed, PlayerPed.GetBoneIndex(Bone.PH_R_Hand), 0.000f + 0, 0f, 0f, 0f, 0f, 0f, false, false, false, false, 2, true);
                }
            }
            else if (toggle == 1)
            {
                toggle = 0;
                PlayerPed.Task.ClearAll();
                Function.Call(Hash.DELETE_ENTITY, GolfClub);
                GolfClub.Delete();
            }
        }
        // Works only with a club in hand. The first press takes the stance; the second plays the
        // swing and clears toggle, so the club must be equipped again for the next shot.
        if (toggle == 1 && e.KeyCode == swing_key)
        {
            if (anim_stage == 0)
            {
                PlayerPed.Task.PlayAnimation("mini@golf", ForwardStanceIdle, 1f, -1, true, 1f);
                anim_stage = 1;
            }
            else if (anim_stage == 1)
            {
                
                PlayerPed.Task.PlayAnimation(cAnimDict, ForwardStanceAction);
                toggle = 0;
                double XY_min = -1;
                double XY_max = -1;
                double YZ_min = -1;
                double YZ_max = -1;
                double XZ_min = -1;
                double XZ_max = -1;
                double XYZ_min = -1;
                double XYZ_max = -1;

                // Range windows per shot type for the pairwise distance sums; each sum must lie
                // strictly inside its window. For a wood shot with the player 0.5, 0.6 and 0.9
                // away on X, Y and Z, the sums 1.1, 1.5, 1.4 and 2.0 all fit.
                if (shot_type == 0)
                {
                    XY_min = 0.8; XY_max = 1.65;
                    YZ_min = 0.5; YZ_max = 2.16;
                    XZ_min = 0.7; XZ_max = 2.59;
                    XYZ_min = 1.3; XYZ_max = 2.76;
                }
                else if (shot_type == 1)
                {
                    XY_min = 0.45; XY_max = 0.91;
                    YZ_min = 0.5; YZ_max = 2.16;
                    XZ_min = 0.7; XZ_max = 1.96;
                    XYZ_min = 1.3; XYZ_max = 1.99;
                }
                else if (shot_type == 2 || shot_type == 3 || shot_type == 4)
                {
                    XY_min = 0.6; XY_max = 1.42;
                    YZ_min = 0.5; YZ_max = 2.16;
                    XZ_min = 0.7; XZ_max = 2.59;
                    XYZ_min = 1.3; XYZ_max = 2.76;
                }

                if (GolfBall != null)
                {
                    // The ball must also be within 0.6 m on X and Y of the point 1 m ahead of the
                    // player, which rejects a ball behind the player even when the sums fit.
                    GTA.Math.Vector3 forwardDirection = RotationToDirection(PlayerPed.Rotation);
                    GTA.Math.Vector3 playerForward = PlayerPed.Position + forwardDirection;

                    double xDistance = Math.Abs(Math.Round(playerForward.X - GolfBall.Position.X, 2));
                    double yDistance = Math.Abs(Math.Round(playerForward.Y - GolfBall.Position.Y, 2));

                    if (XY > XY_min && XY < XY_max && YZ > YZ_min && YZ < YZ_max && XZ > XZ_min && XZ < XZ_max && XYZ > XYZ_min && XYZ < XYZ_max && xDistance < 0.6 && yDistance < 0.6)
                    {
                        // A connecting swing draws fresh random offsets, enters stage 2 and arms
                        // flight tracking. Wait(300) then places the sound and impulses 300 ms
                        // after the swing animation started.
                        createRandom();
                        anim_stage = 2;
                        hit_time = Game.GameTime;
                        flight_start = 1;
                        hole_in = 0;
                        Wait(300);

                        playSound();

                        GTA.Math.Vector3 ballrotation = new GTA.Math.Vector3();
                        // Launch orientation comes from the player's rotation. Wood, iron and
                        // wedge add ball_height to the pitch and turn the heading by 180 plus
                        // hook_slice. Putts pitch down 90 and turn by -180 plus hook_slice. Custom
                        // shots also add the three custom rotations.
                        if (shot_type == 0 || shot_type == 3 || shot_type == 4) { ballrotation = new GTA.Math.Vector3(PlayerPed.Rotation.X, PlayerPed.Rotation.Y + ball_height, (PlayerPed.Rotation.Z + 180) + hook_slice); }
                        else if (shot_type == 1) { ballrotation = new GTA.Math.Vector3(PlayerPed.Rotation.X - 90, PlayerPed.Rotation.Y, (PlayerPed.Rotation.Z - 180) + hook_slice); }
                        else if (shot_type == 2)
                        {
                            ballrotation = new GTA.Math.Vector3(PlayerPed.Rotation.X + custom_rot_x, PlayerPed.Rotation.Y + ball_height + custom_rot_y, (PlayerPed.Rotation.Z + 180) + hook_slice + custom_rot_z);
                        }
                        GolfBall.Rotation = ballrotation;
                        // force_half is force_multiplier/2 rounded up: 8 gives 4, and 7 gives 4.
                        int force_time = force_multiplier * 100;
                        int force_half = 0;
                        if (force_multiplier % 2 == 0) { force_half = force_multiplier / 2; }
                        else { force_half = (force_multiplier + 1) / 2; }
                        // Wood applies force_multiplier impulses 100 ms apart, with the relative
                        // flags set, so heading changes bend the path. Step 0 turns the heading by
                        // draw_fade*0.35, and each step from force_half on turns it back by
                        // 0.35*draw_fade*7.5/force. With force 10, multiplier 8 and draw_fade 6,
                        // that is +2.1, then -1.575 at steps 4 to 7, a net -4.2 degrees.
                        if (shot_type == 0)
                        {
                            ball_roll_time = 1000 + 150 * force_multiplier;
                            for (int i = 0; i < force_multiplier; i++)
                            {
                                if (i >= force_half)
                                {
                                    float f_multiplier = (7.5f / force);
                                    GolfBall.Rotation = GolfBall.Rotation - new GTA.Math.Vector3(0.0f, 0.0f, 0.35f * draw_fade * f_multiplier);
                                }
                                else if (i == 0)
                                {
                                    GolfBall.Rotation = new GTA.Math.Vector3(GolfBall.Rotation.X, GolfBall.Rotation.Y, GolfBall.Rotation.Z + (draw_fade * 0.35f));
                                }
                                Function.Call(GTA.Native.Hash.APPLY_FORCE_TO_ENTITY_CENTER_OF_MASS, GolfBall, 1, force * (2.2f + random_final_x), 0f + random_final_y, force * (0.75f + random_final_z), true, true, true, true);
                                Wait(100);
                                // From step 12 of a shot lasting over 1200 ms (force_multiplier 13
                                // or more), the club is deleted during the loop.
                                if (force_time > 1200 && i >= 12) { GolfClub.Delete(); }
                            }
                        }
                        else if (shot_type == 1)
                        {
                            // A putt is a single impulse of force*0.9*putt_multiplier along the
                            // ball's X, with a roll time of 2000 ms plus 200 ms per multiplier
                            // step.
                            ball_roll_time = 2000 + 200 * force_multiplier;
                            Function.Call(GTA.Native.Hash.APPLY_FORCE_TO_ENTITY_CENTER_OF_MASS, GolfBall, 1, force * 0.9f * putt_multiplier, 0f, 0f, true, true, true, true);
                        }
                        else if (shot_type == 2)
                        {
                            // For Custom, a random Y above 4.1 or below -4.1 is clamped to 4 or
                            // -4, then times 10 becomes degrees of heading, while random Z times
                            // 10 tilts the pitch. The force itself comes from applyForceCustom on
                            // each tick once start_time is set.
                            if (random_final_y * 10 > 41) { random_final_y = 4; }
                            if (random_final_y * 10 < -41) { random_final_y = -4; }
                            GolfBall.Rotation = GolfBall.Rotation + new GTA.Math.Vector3(0f, random_final_z * 10, random_final_y * 10);
                            ball_roll_time = custom_ball_fly_lim;
                            if (custom_ball_fly_lim < 1200) { ball_roll_time = 1200; }
                            start_time = Game.GameTime;
                        }
                        else if (shot_type == 3)
                        {
                            // Iron uses the same loop as wood with a smaller base of 1.2 forward
                            // and 0.5 up, and the same roll time formula.
                            ball_roll_time = 1000 + 150 * force_multiplier;
                            for (int i = 0; i < force_multiplier; i++)
                            {
                                if (i >= force_half)
                                {
                                    float f_multiplier = (7.5f / force);
                                    GolfBall.Rotation = GolfBall.Rotation - new GTA.Math.Vector3(0.0f, 0.0f, 0.35f * draw_fade * f_multiplier);
                                }
                                else if (i == 0)
                                {
                                    GolfBall.Rotation = new GTA.Math.Vector3(GolfBall.Rotation.X, GolfBall.Rotation.Y, GolfBall.Rotation.Z + (draw_fade * 0.35f));
                                }
                                Function.Call(GTA.Native.Hash.APPLY_FORCE_TO_ENTITY_CENTER_OF_MASS, GolfBall, 1, force * (1.2f + random_final_x), 0f + random_final_y, force * (0.5f + random_final_z), true, true, true, true);
                                Wait(100);
                                if (force_time > 1200 && i >= 12) { GolfClub.Delete(); }
                            }
                        }
                        else if (shot_type == 4)
                        {
                            // Wedge uses a base of 0.4 forward and 0.3 up, with 500 ms more roll
                            // time than wood and iron.
                            ball_roll_time = 1500 + 150 * force_multiplier;
                            for (int i = 0; i < force_multiplier; i++)
                            {
                                if (i >= force_half)
                                {
                                    float f_multiplier = (7.5f / force);
                                    GolfBall.Rotation = GolfBall.Rotation - new GTA.Math.Vector3(0.0f, 0.0f, 0.35f * draw_fade * f_multiplier);
                                }
                                else if (i == 0)
                                {
                                    GolfBall.Rotation = new GTA.Math.Vector3(GolfBall.Rotation.X, GolfBall.Rotation.Y, GolfBall.Rotation.Z + (draw_fade * 0.35f));
                                }
                                Function.Call(GTA.Native.Hash.APPLY_FORCE_TO_ENTITY_CENTER_OF_MASS, GolfBall, 1, force * (0.4f + random_final_x), 0f + random_final_y, force * (0.3f + random_final_z), true, true, true, true);
                                Wait(100);
                                if (force_time > 1200 && i >= 12) { GolfClub.Delete(); }
                            }
                        }
                    }
                    else
                    {
                        // Out of range, the swing still plays and the club is removed 1.2 s later,
                        // but the stage is not advanced, so the next start key press begins a new
                        // shot.
                        UI.ShowSubtitle("Ball not in range", 5000);
                        PlayerPed.Task.PlayAnimation(cAnimDict, ForwardStanceAction);
                        Wait(1200);
                        GolfClub.Delete();
                    }
                }
                else
                {
                    // Without a ball, the swing still enters stage 2. That lets onTick look for
                    // club hits on peds, vehicles and props and remove the club after 1500 ms.
                    anim_stage = 2;
                    hit_time = Game.GameTime;
                }
            }
        }
        // Replaces any existing ball with one placed ahead of the player by a per-club distance
        // and 0.125 m to the left, and resets the roll and hole state.
        if (e.KeyCode == add_ball_key)
        {
            if (GolfBall != null) { GolfBall.Delete(); }
            GTA.Math.Vector3 ballpos = GTA.Game.Player.Character.Position;
            float extra_x;
            // Distances per club are wood 1.05, putt 0.52, iron-like clubs 0.8 (Custom wood 0.9),
            // wedge-like clubs 0.7, bats and nightstick 0.55, and anything else 0.9.
            if (shot_type == 0) { extra_x = 1.05f; }
            else if (shot_type == 1) { extra_x = 0.52f; }
            else if (shot_type == 2 && (custom_club == 0 || custom_club == 2 || custom_club == 3 || custom_club == 5) || shot_type == 3)
            {
                extra_x = 0.8f;
                if (shot_type == 2 && custom_club == 2) { extra_x = 0.9f; }
            }
            else if (shot_type == 2 && (custom_club == 1 || custom_club == 6) || shot_type == 4) { extra_x = 0.7f; }
            else if (shot_type == 2 && (custom_club == 4 || custom_club == 7 || custom_club == 8)) { extra_x = 0.55f; }
            else { extra_x = 0.9f; }
            GTA.Math.Vector3 ballpos_new = ballpos + GTA.Game.Player.Character.ForwardVector * extra_x - GTA.Game.Player.Character.RightVector * 0.125f;
            // The ball model name comes from the last BallType call in onTick.
            GolfBall = World.CreateProp(ball_model, ballpos_new, GTA.Game.Player.Character.Rotation, true, true);
            GolfBall.AddBlip();
            UI.ShowSubtitle("New Ball dropped ", 2000);
            ball_roll_time = 0;
            on_ground = 0;
            hole_in = 0;
        }
    }
}
