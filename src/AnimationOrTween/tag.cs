/*
 * Enums naming tween play direction, when to disable or enable a tweened object, and which input
 * event triggers it, then ad placement, gender and native ad type enums, and an ad loader
 * interface whose LoadAd returns nothing, so its results arrive only through its two events.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		/// <summary>
		/// Reverse is pinned to -1, so Toggle is 0 and Forward is 1.
		/// </summary>
		Reverse = -1,
		Toggle,
		Forward,
	}
}

namespace AnimationOrTween
{
	public enum DisableCondition
	{
		/// <summary>
		/// Same sign pattern: DoNotDisable is 0 and DisableAfterForward is 1.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable,
		DisableAfterForward,
	}
}

namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}
}

namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}

namespace GoogleMobileAds.Api
{
	// Specifies where on the screen the banner will be placed.
	public enum AdPosition
	{
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Center,
	}
}

namespace GoogleMobileAds.Api
{
	// Specifies a user's gender.
	public enum Gender
	{
		Unknown,
		Male,
		Female
	}
}

namespace GoogleMobileAds.Api
{
	public enum NativeAdType
	{
		CustomTemplate,
	}
}

namespace GoogleMobileAds.Common
{
	using System;
	using GoogleMobileAds.Api;

	public interface IAdLoaderClient
	{
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

		void LoadAd(AdRequest request);
	}
}
