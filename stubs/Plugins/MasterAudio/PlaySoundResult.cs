// Stand-in for the MasterAudio plug-in (headless): what a played sound reports.
namespace DarkTonic.MasterAudio
{
	public class PlaySoundResult
	{
		public SoundGroupVariation ActingVariation { get; set; }
	}
}
