namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Places AnimalsAmount animals of AnimalPrefab at random points of the zone.
    /// </summary>
    public class AnimalsSpawnZone : SpawnZone
    {
        public string AnimalPrefab;
        public int AnimalsAmount;

        protected override void SpawnObjects()
        {
            for (int i = 0; i < AnimalsAmount; i++)
            {
                var animal = GameResourcesManager.InstantiateFromReference(AnimalPrefab);
                animal.transform.position = ZoneApi.GetRandomPointVector3();
            }
        }
    }
}
