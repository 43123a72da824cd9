/*
 * Builds the lookup table that maps a pad style and button to an icon sprite name;
 * DFLControllerManager searches it in GetButtonSpriteName. It holds twelve entries, one per style
 * for each button ID except NONE.
 */
using System.Collections.Generic;

/// <summary>
/// One table row: a pad style, a button ID and the sprite name shown for that pair.
/// </summary>
public class SOLVERIAControllerButtonConfig
{
	public DFLControllerManager.ButtonGFXType buttonGFXType;
	public DFLControllerManager.ButtonID buttonID;
	public string spriteName;

	public SOLVERIAControllerButtonConfig(DFLControllerManager.ButtonGFXType buttonGFXType, DFLControllerManager.ButtonID buttonID,
		string spriteName)
	{
		this.buttonGFXType = buttonGFXType;
		this.buttonID = buttonID;
		this.spriteName = spriteName;
	}
}

public class SOLVERIAControllerButtonConfigurations
{
	/// <summary>
	/// Returns a new list on each call. Xbox rows come first, then PlayStation rows, each in
	/// ButtonID order. Lookups stop at the first match, so a duplicated pair would hide the later
	/// row.
	/// </summary>
	public static List<SOLVERIAControllerButtonConfig> CreateConfigurations()
	{
		List<SOLVERIAControllerButtonConfig> configs = new List<SOLVERIAControllerButtonConfig>();

		// Xbox 360
		configs.Add(new SOLVERIAControllerButtonConfig(DFLControllerManager.ButtonGFXType.XBOX, DFLControllerManager.ButtonID.ACTION1,
			"hud_ngui_button_controller_xbox_a1"));
		configs.Add(new SOLVERIAControllerButtonConfig(DFLControllerManager.ButtonGFXType.XBOX, DFLControllerManager.ButtonID.ACTION2,
			"hud_ngui_button_controller_xbox_a2"));
		configs.Add(new SOLVERIAControllerButtonConfig(DFLControllerManager.ButtonGFXType.XBOX, DFLControllerManager.ButtonID.ACTION3,
			"hud_ngui_button_controller_xbox_a3"));
		configs.Add(new SOLVERIAControllerButtonConfig(DFLControllerManager.ButtonGFXType.XBOX,
			DFLControllerManager.ButtonID.ACTION4,
			"hud_ngui_button_controller_xbox_a4"));
		configs.Add(new SOLVERIAControllerButtonConfig(DFLControllerManager.ButtonGFXType.XBOX,
			DFLControllerManager.ButtonID.BUMPER_LEFT,
			"hud_ngui_button_controller_xbox_bl"));
		configs.Add(new SOLVERIAControllerButtonConfig(DFLControllerManager.ButtonGFXType.XBOX,
			DFLControllerManager.ButtonID.BUMPER_RIGHT,
			"hud_ngui_button_controller_xbox_br"));

		// PlayStation 
		configs.Add(new SOLVERIAControllerButtonConfig(DFLControllerManager.ButtonGFXType.PLAYSTATION,
			DFLControllerManager.ButtonID.ACTION1,
			"hud_ngui_button_controller_ps_a1"));
		configs.Add(new SOLVERIAControllerButtonConfig(DFLControllerManager.ButtonGFXType.PLAYSTATION,
			DFLControllerManager.ButtonID.ACTION2,
			"hud_ngui_button_controller_ps_a2"));
		configs.Add(new SOLVERIAControllerButtonConfig(DFLControllerManager.ButtonGFXType.PLAYSTATION,
			DFLControllerManager.ButtonID.ACTION3,
			"hud_ngui_button_controller_ps_a3"));
		configs.Add(new SOLVERIAControllerButtonConfig(DFLControllerManager.ButtonGFXType.PLAYSTATION,
			DFLControllerManager.ButtonID.ACTION4,
			"hud_ngui_button_controller_ps_a4"));
		configs.Add(new SOLVERIAControllerButtonConfig(DFLControllerManager.ButtonGFXType.PLAYSTATION,
			DFLControllerManager.ButtonID.BUMPER_LEFT,
			"hud_ngui_button_controller_ps_bl"));
		configs.Add(new SOLVERIAControllerButtonConfig(DFLControllerManager.ButtonGFXType.PLAYSTATION,
			DFLControllerManager.ButtonID.BUMPER_RIGHT,
			"hud_ngui_button_controller_ps_br"));

		return configs;
	}
}
