using JsonFx.Json;
using UnityEngine;

namespace Data
{
	public class LevelRecord
	{
		public int State;
		public int StarCount;
	}

	/// <summary>
	/// One level as the editor writes it; paths and positions are flat x,y arrays on the 0..10 board.
	/// </summary>
	public class Level
	{
		/// <summary>LevelButton's state objects follow this order.</summary>
		public enum STATE { CANT_PLAY, CAN_PLAY, CLEAR_PLAY, CURRENT, LOCK }

		public int index;
		public int type;
		public int isEndless;
		public int lifeCount;
		public int ballCount;
		public int ballSpeed;
		public float targetPercent;
		public int maxSlicerDisplayCount;
		public int limitSlicerUseCount;
		public double[] groundPath;
		public double[] ballPositions;
		public double[] ballDirections;
		public double[] starPositions;
		public string slicerOrders;
		[JsonIgnore] public LevelRecord record = new LevelRecord();

		public Vector2[] GetGroundPath()
		{
			Vector2[] path = new Vector2[groundPath.Length / 2];
			for (int i = 0; i < path.Length; i++)
				path[i] = new Vector2((float)groundPath[i * 2], (float)groundPath[i * 2 + 1]);
			return path;
		}

		/// <summary>The ground path closed by repeating its first point.</summary>
		public Vector2[] GetWallPath()
		{
			Vector2[] ground = GetGroundPath();
			Vector2[] wall = new Vector2[ground.Length + 1];
			ground.CopyTo(wall, 0);
			wall[ground.Length] = ground[0];
			return wall;
		}
	}
}
