// Stand-in for the MasterAudio plug-in (headless): an event group, used as a type only.
using System;

namespace DarkTonic.MasterAudio
{
	[Serializable]
	public class AudioEventGroup
	{
	}
}
