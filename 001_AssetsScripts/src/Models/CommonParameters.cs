/*
 * Reads four game-wide numbers from a JSON object once, at construction; the setters are private,
 * so the values stay fixed afterwards.
 */
namespace Assets.Scripts.Models
{
    /// <summary>
    /// Game-wide numbers read from the CommonParameters reference.
    /// </summary>
    public class CommonParameters
    {
        public float EnergyRecoverySpeed { get; private set; }
        public float EnergyRecoverySpeedOnBed { get; private set; }
        public float StartGameCycleTime { get; private set; }
        public int StartGameDay { get; private set; }

        public CommonParameters(JSONObject json)
        {
            EnergyRecoverySpeed = json["energy_recovery_speed"].n;
            EnergyRecoverySpeedOnBed = json["energy_recovery_speed_on_bed"].n;
            StartGameCycleTime = json["start_game_cycle_time"].n;
            // The day is read as a float JSON number, and the cast truncates toward zero, so 3.9
            // becomes 3.
            StartGameDay = (int)json["start_game_day"].n;
        }
    }
}
