// Stand-in for UnityEngine.Time as the game calls it: game time advanced by Engine.Step, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD, fixedD, real;
		internal static bool inFixed;
		static float delta, scale = 1f;
		static int frames;

		public static float time => (float)(inFixed ? fixedD : timeD);
		public static float deltaTime => inFixed ? fixedDeltaTime : delta;
		public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }
		public static int frameCount => frames;
		public static float realtimeSinceStartup => (float)real;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static void Advance(float dt)
		{
			frames++;
			delta = dt * scale;
			timeD += delta;
			if (timeD - fixedD > 1.0 / 3) fixedD = timeD - 1.0 / 3;
			real += dt;
		}

		// Next fixed step due by now (FixedUpdate runs at fixedDeltaTime steps of game time).
		internal static bool BeginFixed()
		{
			if (fixedDeltaTime <= 0f || fixedD + fixedDeltaTime > timeD + 1e-6) return false;
			fixedD += fixedDeltaTime;
			return inFixed = true;
		}

		internal static void Reset() { timeD = fixedD = real = 0; delta = 0f; scale = 1f; frames = 0; inFixed = false; fixedDeltaTime = 0.02f; }
	}
}
