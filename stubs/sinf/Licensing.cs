// Stand-in for the licence framework. It has no activation delegate to hand out, so every
// activation check refuses.
using System;

namespace Alvario.Common
{
	public class DevMateCmpc
	{
		public static DevMateCmpc Current { get; } = new DevMateCmpc();

		public void CheckDevMate()
		{
		}
	}
}

namespace DevMateKit.DMActivation.API
{
	public class ActivationFramework
	{
		public static ActivationFramework Current { get; } = new ActivationFramework();

		public Delegate FindDelegate(int id)
		{
			return null;
		}
	}
}
