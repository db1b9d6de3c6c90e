/// <summary>
/// Mission IDs, numbered in the order of Waves.arMissionWaves. The number is the mission's slot in
/// GameData; 0-9 are the classic missions and 10-19 the premium ones.
/// </summary>
public enum eMission
{
	none = -1,
	fruity_fun = 0,
	kiwi_mania,
	meet_meat,
	montease,
	brocoline,
	myopia,
	mushrooms,
	fast_food,
	rain_drain,
	shark_night,
	shark_bits,
	tomeato,
	tofool,
	no_fly_zone,
	tiny_shark,
	giant_fruits,
	around_the_world,
	sleepy_shark,
	hyperopia,
	krahs_dalas,
	simax,
	test,
	karaoke,
	ss_graphics,
	ss_highscore,
	ss_cthulhu,
}
