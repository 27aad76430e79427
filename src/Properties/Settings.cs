/*
 * Provides typed accessors over the ApplicationSettingsBase value store, grouped as window bounds,
 * dialog folders, startup dialogs, quick-access items and panel states. Each property reads and
 * writes the entry keyed by its own name and casts the boxed value to its declared type. When no
 * saved value exists, the DefaultSettingValue string is converted to that type, so "1024" becomes
 * an int and "True" a bool. A setter changes only the in-memory value, and nothing reaches disk
 * before Save.
 */
using System.Configuration;

namespace JallaLin.Properties
{
	/// <summary>
	/// The user's settings kept between runs (window bounds, last folders, startup dialogs, the
	/// quick-access toolbar and the expanded panels). Each is user-scoped, so Save writes the
	/// user's own user.config and the next run reads it back; until then the defaults apply.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		// Window bounds, restored at start when the window is not maximized.
		[UserScopedSetting, DefaultSettingValue("1024")]
		public int SizeX
		{
			// The key must spell the property name exactly, because the base class registers each
			// setting under its property name; a different string throws
			// SettingsPropertyNotFoundException on first use. The first read of any setting loads
			// the stored values.
			get { return (int)this["SizeX"]; }
			// Each set raises SettingChanging, which a handler can cancel, and then
			// PropertyChanged. Values are kept as given, with no range check, so a zero or
			// negative size is stored and, after a Save, read back next run.
			set { this["SizeX"] = value; }
		}

		/// <summary>
		/// With no saved values, the window bounds default to 1024 by 768 at location 0, 0.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("768")]
		public int SizeY
		{
			get { return (int)this["SizeY"]; }
			set { this["SizeY"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("0")]
		public int LocationX
		{
			get { return (int)this["LocationX"]; }
			// A saved location is returned as stored, even if it lies outside every screen
			// currently attached.
			set { this["LocationX"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("0")]
		public int LocationY
		{
			get { return (int)this["LocationY"]; }
			set { this["LocationY"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool Maximized
		{
			// Because this defaults to True, a first run opens maximized, and the default bounds
			// above come into play only once the window is not maximized.
			get { return (bool)this["Maximized"]; }
			set { this["Maximized"] = value; }
		}

		// Last folders of the file dialogs; empty means the folder set in the options.
		[UserScopedSetting, DefaultSettingValue("")]
		public string Path
		{
			get { return (string)this["Path"]; }
			set { this["Path"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("")]
		public string PathWeb
		{
			// Path and PathWeb are separate keys, so the two file dialogs remember their folders
			// independently of each other.
			get { return (string)this["PathWeb"]; }
			set { this["PathWeb"] = value; }
		}

		// Startup dialogs: the About/licence message and Getting Started.
		[UserScopedSetting, DefaultSettingValue("True")]
		public bool StartupMessage
		{
			// Defaulting to True shows the startup dialog on every run until something sets it to
			// false and the settings are saved.
			get { return (bool)this["StartupMessage"]; }
			set { this["StartupMessage"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool GettingStarted
		{
			// Follows the same rule as StartupMessage but under its own key, so the two dialogs
			// can be switched off separately.
			get { return (bool)this["GettingStarted"]; }
			set { this["GettingStarted"] = value; }
		}

		// Quick-access toolbar: which items show, and where the bar and ribbon sit.
		[UserScopedSetting, DefaultSettingValue("True")]
		public bool Undo
		{
			// Every quick-access item defaults to True, so a first run shows the full bar, and
			// each flag is independent of the others.
			get { return (bool)this["Undo"]; }
			set { this["Undo"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool Redo
		{
			// Redo has its own key apart from Undo, so either split button can be hidden without
			// the other.
			get { return (bool)this["Redo"]; }
			set { this["Redo"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool Quicknew
		{
			get { return (bool)this["Quicknew"]; }
			set { this["Quicknew"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool Quickopen
		{
			get { return (bool)this["Quickopen"]; }
			set { this["Quickopen"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool Quickadd
		{
			get { return (bool)this["Quickadd"]; }
			set { this["Quickadd"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool Quicksave
		{
			get { return (bool)this["Quicksave"]; }
			set { this["Quicksave"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool QuicksaveAsModel
		{
			get { return (bool)this["QuicksaveAsModel"]; }
			set { this["QuicksaveAsModel"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool QuicksaveAsObject
		{
			get { return (bool)this["QuicksaveAsObject"]; }
			set { this["QuicksaveAsObject"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool QuickNotifyUpdatebutton
		{
			get { return (bool)this["QuickNotifyUpdatebutton"]; }
			set { this["QuickNotifyUpdatebutton"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool QuickMenuDown
		{
			// Both placement flags default to False, unlike the item flags above them.
			get { return (bool)this["QuickMenuDown"]; }
			set { this["QuickMenuDown"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool QuickRibbonMinimized
		{
			get { return (bool)this["QuickRibbonMinimized"]; }
			set { this["QuickRibbonMinimized"] = value; }
		}

		// Panels of the tool windows, expanded (true) or collapsed.
		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsBackgroundWindowBasicParamsVisible
		{
			// All panel flags default to True, so every panel starts expanded until the user
			// collapses it and the state is saved.
			get { return (bool)this["IsBackgroundWindowBasicParamsVisible"]; }
			set { this["IsBackgroundWindowBasicParamsVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsCameraWindowBasicParamsVisible
		{
			get { return (bool)this["IsCameraWindowBasicParamsVisible"]; }
			set { this["IsCameraWindowBasicParamsVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsChildHooksWindowBasicParamsVisible
		{
			get { return (bool)this["IsChildHooksWindowBasicParamsVisible"]; }
			set { this["IsChildHooksWindowBasicParamsVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsHotSegmentsWindowBasicParamsVisible
		{
			get { return (bool)this["IsHotSegmentsWindowBasicParamsVisible"]; }
			set { this["IsHotSegmentsWindowBasicParamsVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsHotSpotsWindowBasicParamsVisible
		{
			get { return (bool)this["IsHotSpotsWindowBasicParamsVisible"]; }
			set { this["IsHotSpotsWindowBasicParamsVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsInstanceWindowBasicParamsVisible
		{
			get { return (bool)this["IsInstanceWindowBasicParamsVisible"]; }
			set { this["IsInstanceWindowBasicParamsVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsInstanceWindowBehaviourVisible
		{
			get { return (bool)this["IsInstanceWindowBehaviourVisible"]; }
			set { this["IsInstanceWindowBehaviourVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsInstanceWindowMaterialVisible
		{
			get { return (bool)this["IsInstanceWindowMaterialVisible"]; }
			set { this["IsInstanceWindowMaterialVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsLightSourceWindowAttenuationVisible
		{
			get { return (bool)this["IsLightSourceWindowAttenuationVisible"]; }
			set { this["IsLightSourceWindowAttenuationVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsLightSourceWindowContentVisible
		{
			get { return (bool)this["IsLightSourceWindowContentVisible"]; }
			set { this["IsLightSourceWindowContentVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsLightingWindowRealisticLightsVisible
		{
			get { return (bool)this["IsLightingWindowRealisticLightsVisible"]; }
			set { this["IsLightingWindowRealisticLightsVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsLightingWindowWorkLightsVisible
		{
			get { return (bool)this["IsLightingWindowWorkLightsVisible"]; }
			set { this["IsLightingWindowWorkLightsVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsMaterialGatheringWindowObjectPageVisible
		{
			get { return (bool)this["IsMaterialGatheringWindowObjectPageVisible"]; }
			set { this["IsMaterialGatheringWindowObjectPageVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsMaterialGatheringWindowThumbnailPAgeVisible
		{
			// The key keeps the capital A in "PAge". Renaming the property to change that would
			// change the key, so a previously saved value would no longer be found and the default
			// True would apply again.
			get { return (bool)this["IsMaterialGatheringWindowThumbnailPAgeVisible"]; }
			set { this["IsMaterialGatheringWindowThumbnailPAgeVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsMaterialWindowContentVisibleBasicParams
		{
			// Here the words come in a different order from the neighbouring names, and callers
			// must use this exact spelling.
			get { return (bool)this["IsMaterialWindowContentVisibleBasicParams"]; }
			set { this["IsMaterialWindowContentVisibleBasicParams"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsMaterialWindowContentVisibleMaps
		{
			get { return (bool)this["IsMaterialWindowContentVisibleMaps"]; }
			set { this["IsMaterialWindowContentVisibleMaps"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsModelInfoBasicParamsVisible
		{
			get { return (bool)this["IsModelInfoBasicParamsVisible"]; }
			set { this["IsModelInfoBasicParamsVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsModelInfoBehaviourVisible
		{
			get { return (bool)this["IsModelInfoBehaviourVisible"]; }
			set { this["IsModelInfoBehaviourVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsModelInfoSecurityVisible
		{
			get { return (bool)this["IsModelInfoSecurityVisible"]; }
			set { this["IsModelInfoSecurityVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsModelPageViewPageContentVisible
		{
			get { return (bool)this["IsModelPageViewPageContentVisible"]; }
			set { this["IsModelPageViewPageContentVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsObjectGatheringWindowObjectPageVisible
		{
			get { return (bool)this["IsObjectGatheringWindowObjectPageVisible"]; }
			set { this["IsObjectGatheringWindowObjectPageVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsObjectGatheringWindowThumbnailPAgeVisible
		{
			get { return (bool)this["IsObjectGatheringWindowThumbnailPAgeVisible"]; }
			// Uses the same "PAge" spelling as the material gathering key; each key must match its
			// own property name.
			set { this["IsObjectGatheringWindowThumbnailPAgeVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsObjectWindowBasicParamsVisible
		{
			get { return (bool)this["IsObjectWindowBasicParamsVisible"]; }
			set { this["IsObjectWindowBasicParamsVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsParentHooksWindowBasicParamsVisible
		{
			get { return (bool)this["IsParentHooksWindowBasicParamsVisible"]; }
			set { this["IsParentHooksWindowBasicParamsVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsPreviewPageViewPageContentVisible
		{
			get { return (bool)this["IsPreviewPageViewPageContentVisible"]; }
			set { this["IsPreviewPageViewPageContentVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsRealisticLightsWindowBasicParamsVisible
		{
			get { return (bool)this["IsRealisticLightsWindowBasicParamsVisible"]; }
			set { this["IsRealisticLightsWindowBasicParamsVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsWebPageViewPageContentVisible
		{
			get { return (bool)this["IsWebPageViewPageContentVisible"]; }
			set { this["IsWebPageViewPageContentVisible"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool IsWorksLightsWindowBasicParamsVisible
		{
			// This is the last of the panel keys. A new panel flag follows the same pattern: a key
			// string equal to its property name and a default in the attribute.
			get { return (bool)this["IsWorksLightsWindowBasicParamsVisible"]; }
			set { this["IsWorksLightsWindowBasicParamsVisible"] = value; }
		}
	}
}
