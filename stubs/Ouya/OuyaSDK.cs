// Stand-in for the OUYA SDK: this is the PC build, so the game never runs on an OUYA.
public static class OuyaSDK
{
	public static bool IsOUYA()
	{
		// Fixed here, where the real SDK checks the hardware.
		return false;
	}
}
