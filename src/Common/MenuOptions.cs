/*
 * Runs the options screen. It reads the audio toggles and the stored language and text-size codes
 * from player prefs, fills two popups and three toggles from them, and writes each change back as
 * soon as it happens. A language change takes two steps. Selecting a code only makes it pending,
 * and non-English codes wait on a confirmation dialog that can warn about scenarios lacking that
 * language. Confirming runs a coroutine that reloads localization, relabels the UI and saves the
 * preference last. Finished is raised only when Hide really closes the screen.
 */
using System.Collections;
using System.Collections.Generic;

using FENVIBEX.MoM;

using UnityEngine;

namespace FENVIBEX.Common
{
	public class MenuOptions : MonoBehaviour
	{
        public delegate void FinishedDelegate();
        public event FinishedDelegate Finished;

	    public const string kPrefLanguage	= "PREF_LANGUAGE";
		public const string kPrefNarration	= "PREF_NARRATION";
		public const string kPrefSoundFX	= "PREF_SOUNDFX";
		public const string kPrefMusic		= "PREF_MUSIC";
		public const string kPrefFont		= "PREF_FONT";

		private bool _useNarration			= true;
		private bool _useSoundEffects		= true;
		private bool _useMusic				= true;
		/// <summary>
		/// These three arrays are parallel: position i in each describes the same language. For
		/// example, index 2 is "de", "German" for NGUI and "Deutsch" for display. A new language
		/// must go at the same index in all three, or the lookups below return another language's
		/// entry.
		/// </summary>
		public static readonly string[] s_AllLanguageCodes	= new string[] { "en", "zh", "de", "es", "fr", "it", "ja", "pl", "pt", "cz", "ru", "ko" };
		private static readonly string[] s_AllNGUILanguages	= new string[] { "English", "Chinese", "German", "Spanish", "French", "Italian", "Japanese", "Polish", "Portuguese", "Czech", "Russian", "Korean" };
		private static readonly string[] s_AllLanguageLabels = new string[] { "English", "中文", "Deutsch", "Español", "Français", "Italiano", "日本語", "Polski", "Português", "čeština", "русский", "한국어" };

		/// <summary>
		/// Both arrays hold the same strings. The codes become popup item data and the stored pref,
		/// while the sizes are localized into the visible item labels.
		/// </summary>
		public static readonly string[] s_AllFontCodes		= new string[] { "UI_DEFAULT_TEXTSIZE", "UI_LARGE_TEXTSIZE" };
		private static readonly string[]		s_AllFontSizes		= new string[] { "UI_DEFAULT_TEXTSIZE", "UI_LARGE_TEXTSIZE" };

		[SerializeField]
		private FENVIBEX_UIPopupList	PopupLanguage;
		[SerializeField]
		private UILabel			LabelSelectedLanguage;

		[SerializeField]
		private FENVIBEX_UIPopupList	PopupFont;
		[SerializeField]
		private UILabel			LabelSelectedFont;

		[SerializeField]
		private UILabel			LabelOptionsTitle;

		[SerializeField]
		private UIToggle		ToggleNarration;
		[SerializeField]
		private UIToggle		ToggleSoundFX;
		[SerializeField]
		private UIToggle		ToggleMusic;

		[SerializeField]
		private GameObject		DialogLanguageConfirm;
		[SerializeField]
		private UILabel			LabelLanguageWarning;

		/// <summary>
		/// _initialized is false from Show until the end of the frame after InitializeMenu, so
		/// controls set in code play no click sound. _pendingLanguageCode holds a chosen but not
		/// yet applied language code, and is null otherwise.
		/// </summary>
		bool _initialized = false;
		private string _pendingLanguageCode = null;

		/// <summary>
		/// _initialized is reset first so callbacks triggered while InitializeMenu fills the
		/// controls stay silent. Each delegate is removed before it is added, so repeated Show
		/// calls leave exactly one subscription per popup.
		/// </summary>
		public void Show()
		{
			_initialized = false;
			gameObject.SetActive( true );
						
			LoadSettingsFromDisk();
			InitializeMenu();

			AudioController.PlaySound( SoundID.UI_Button1 );

            if ( PopupFont != null )
            {
                PopupFont.IsItemSelectable -= IsItemSelectable;
                PopupFont.IsItemSelectable += IsItemSelectable;
            }

            if ( PopupLanguage != null )
            {
                PopupLanguage.IsItemSelectable -= IsItemSelectable;
                PopupLanguage.IsItemSelectable += IsItemSelectable;
            }
		}

		/// <summary>
		/// While the confirmation dialog or either popup is open, nothing happens and Finished is
		/// not raised, so the main menu stays hidden until a later call closes the screen.
		/// </summary>
		public void Hide()
		{
			if ( DialogLanguageConfirm != null && DialogLanguageConfirm.activeInHierarchy == true )
			{
				return;
			}

            if ( PopupLanguage != null && PopupLanguage.isOpen == true )
				return;

            if ( PopupFont != null && PopupFont.isOpen == true )
				return;

            if ( PopupLanguage != null )
                PopupLanguage.IsItemSelectable -= IsItemSelectable;

            if ( PopupFont != null )
                PopupFont.IsItemSelectable -= IsItemSelectable;

            AudioController.PlaySound( SoundID.UI_Button1 );

			gameObject.SetActive( false );

			if ( Finished != null )
			{
				Finished();
			}
		}

		/// <summary>
		/// Each toggle handler copies the control's value into its field and writes the pref
		/// immediately, so there is no separate save step.
		/// </summary>
		public void OnToggleNarrationChanged()
		{
			if ( ToggleNarration != null )
			{
				_useNarration = ToggleNarration.value;
				if ( _initialized == true )
				{
					AudioController.PlaySound( SoundID.UI_SoftButton );
				}
				FENVIBEXPlayerPrefs.SetBool( kPrefNarration, _useNarration );
			}
		}

		public void OnToggleSoundFxChanged()
		{
			if ( ToggleSoundFX != null )
			{
				_useSoundEffects = ToggleSoundFX.value;
				if ( _initialized == true )
				{
					AudioController.PlaySound( SoundID.UI_SoftButton );
				}
				FENVIBEXPlayerPrefs.SetBool( kPrefSoundFX, _useSoundEffects );
			}
		}

		public void OnToggleMusicChanged()
		{
			if ( ToggleMusic != null )
			{
				_useMusic = ToggleMusic.value;
				if ( _initialized == true )
				{
					AudioController.PlaySound( SoundID.UI_SoftButton );
				}
				FENVIBEXPlayerPrefs.SetBool( kPrefMusic, _useMusic );
                // Music takes effect at once as full or zero background volume; narration and
                // sound effects only change the stored setting here.
                if ( _useMusic )
                {
                    AudioController.SetBGVolume( 1f );
                }
                else
                {
                    AudioController.SetBGVolume( 0f );
                }
			}
		}

		/// <summary>
		/// The popup's data is the selected font code, not its label: the code is stored and passed
		/// to ContollerSetTextSize, and the label shows its localized text.
		/// </summary>
		public void OnPopupFontChanged()
		{
			string newFontCode = PopupFont.data as string;
			if ( PopupFont.data == null )
				return;
            
			FENVIBEXPlayerPrefs.SetString( kPrefFont, newFontCode );

            LabelSelectedFont.text = Localization.Get( newFontCode );

            PersistantGameObject.Instance.ContollerSetTextSize( newFontCode );
		}

		public void OnPopupLanguageChanged()
		{
			string languageChanged = PopupLanguage.data as string;
			// Picking the language already saved does nothing. Any other selectable code becomes
			// pending: "en" is applied at once, while other codes open the dialog and wait for
			// OnLanguageChangeConfirmed or OnLanguageChangeCanceled.
			if ( languageChanged != FENVIBEXPlayerPrefs.GetString( kPrefLanguage, null ) )
			{
				// Ignore unselectable items
				if ( IsItemSelectable( languageChanged ) == false )
				{
					return;
				}

				_pendingLanguageCode = languageChanged;
			
				if ( languageChanged != "en" ) 
				{
					// UI for Language Warning
					// When changing to any of the non-en languages if there are scenarios that are not supported to the selected language then a text warning should be displayed
					UpdateLanguageWarning( languageChanged );
					if ( DialogLanguageConfirm != null )
						DialogLanguageConfirm.SetActive( true );
				}
				else
				{
					OnLanguageChangeConfirmed();
				}
			}
		}

		public void OnLanguageChangeCanceled()
		{
			_pendingLanguageCode = null;

			if ( DialogLanguageConfirm != null )
				DialogLanguageConfirm.SetActive( false );
		}

		/// <summary>
		/// The visible label changes immediately, before the slower coroutine finishes; the
		/// coroutine keeps its own copy of the code argument.
		/// </summary>
		public void OnLanguageChangeConfirmed()
		{
			if ( LabelSelectedLanguage != null )
			{
				LabelSelectedLanguage.text = GetLanguageLabelForCode( _pendingLanguageCode );
			}

            StartCoroutine( CoroutineChangeLanguage( _pendingLanguageCode ) );
		}

        /// <summary>
        /// The main localization is loaded before Localization.language switches. Scenario text is
        /// loaded only in a running game whose scenario supports the code. Background bundle
        /// downloads get true as their second argument only for "en". The pref is written last, so
        /// OnPopupLanguageChanged compares against the old code until the switch ends. The font
        /// popup is rebuilt afterwards so its labels come out in the new language.
        /// </summary>
        private IEnumerator CoroutineChangeLanguage( string newLanguageCode )
        {
            yield return StartCoroutine( PersistantGameObject.Instance.CoroutineLoadMainLocalization( newLanguageCode, true ) );

            if ( GameController.Instance != null && GameData.Scenario != null && GameData.Scenario.IsLanguageTextSupported( newLanguageCode ) == true )
            {
                yield return StartCoroutine( PersistantGameObject.Instance.CoroutineLoadScenarioLocalization( GameData.Scenario.Name.Key, newLanguageCode ) );
            }

            Localization.language = GetNGUILanguageForCode( newLanguageCode );

            StartCoroutine( CoroutineUpdateLabels( newLanguageCode ) );

            string[] languageSpecificAssets = MoM_AssetLoader.GetAllLanguageSpecificAssetBundleNames( newLanguageCode );
            if ( languageSpecificAssets != null )
            {
                MoM_AssetLoader.StartBackgroundDownloading( languageSpecificAssets, newLanguageCode == "en" );
            }

            _pendingLanguageCode = null;

            if ( DialogLanguageConfirm != null )
                DialogLanguageConfirm.SetActive( false );
            
            FENVIBEXPlayerPrefs.SetString( kPrefLanguage, newLanguageCode );
			
			SetupFontPopup( FENVIBEXPlayerPrefs.GetString( kPrefFont, null ) );
        }

        /// <summary>
        /// Relocalizes all labels and textures under UIRoot. The message cache is reloaded only in
        /// a running game, followed by a single frame's wait.
        /// </summary>
        private IEnumerator CoroutineUpdateLabels( string languageCode )
        {
            UIRoot.LocalizeAllLabels();
            UIRoot.LocalizeAllTextures( languageCode );

            if ( GameController.Instance != null && GameData.Scenario != null )
            {
                FENVIBEX.MoM.MasterMessageCache.Reload( FENVIBEX.MoM.MasterMessageCache.kFilePath );
                yield return null;
            }
        }

        /// <summary>
        /// Missing prefs default to true. Besides filling the fields, this applies the music
        /// setting to the background volume, so calling it at startup, as the main menu does, takes
        /// effect before options are ever opened.
        /// </summary>
        public void LoadSettingsFromDisk()
        {
            _useNarration = FENVIBEXPlayerPrefs.GetBool( kPrefNarration, true );
            _useSoundEffects = FENVIBEXPlayerPrefs.GetBool( kPrefSoundFX, true );
            _useMusic = FENVIBEXPlayerPrefs.GetBool( kPrefMusic, true );

            if ( _useMusic == true )
            {
                AudioController.SetBGVolume( 1f );
            }
            else
            {
                AudioController.SetBGVolume( 0f );
            }
        }

        /// <summary>
        /// Linear search over the parallel arrays. For example, "ja" sits at index 6, giving "日本語"
        /// here and "Japanese" from GetNGUILanguageForCode. A code not in the list gives null from
        /// both methods.
        /// </summary>
        public static string GetLanguageLabelForCode( string languageCode )
        {
            for ( int i = 0; i < s_AllLanguageCodes.Length; ++i )
            {
                if ( s_AllLanguageCodes[ i ] == languageCode )
                {
                    return s_AllLanguageLabels[ i ];
                }
            }
            return null;
        }

        public static string GetNGUILanguageForCode( string languageCode )
        {
            for ( int i = 0; i < s_AllLanguageCodes.Length; ++i )
            {
                if ( s_AllLanguageCodes[ i ] == languageCode )
                {
                    return s_AllNGUILanguages[ i ];
                }
            }
            return null;
        }


		/// <summary>
		/// Serves as the popups' IsItemSelectable callback: an item counts as selectable only when
		/// it carries non-null data.
		/// </summary>
		static private bool IsItemSelectable( System.Object data )
		{
			return data != null;
		}
		
        public List<string> GetLocalizedListLabels( List<string> labels )
		{
			List<string> localized = new List<string>();
			foreach( string label in labels )
			{
				localized.Add( Localization.Get( label ) );
			}	
			return localized;
		}

		/// <summary>
		/// Items and itemData line up by index, so the popup's data is the code behind the chosen
		/// label; the current value is matched by its localized text.
		/// </summary>
		private void SetupFontPopup( string curFont )
		{
            List<string> fonts		= new List<string>( s_AllFontSizes );
            List<object> fontCodes	= new List<object>( s_AllFontCodes );
	
            fonts = GetLocalizedListLabels( fonts );
	
            PopupFont.items			= fonts;
            PopupFont.itemData		= fontCodes;
            PopupFont.value			= Localization.Get(curFont);
	
            LabelSelectedFont.text	= Localization.Get(curFont);
        }

        /// <summary>
        /// An unknown or missing code makes IndexOf return -1, which Mathf.Max lifts to 0, so the
        /// popup shows "English". "cz" gives index 9 and shows "čeština".
        /// </summary>
        private void SetupLanguagePopup( string curLanguageCode )
        {
            List<string> languages = new List<string>( s_AllLanguageLabels );
            List<object> langCodes = new List<object>( s_AllLanguageCodes );

            int indexOfEn = Mathf.Max( langCodes.IndexOf( curLanguageCode ), 0 );

            PopupLanguage.items = languages;
            PopupLanguage.itemData = langCodes;
            PopupLanguage.value = languages[ indexOfEn ];
            
            LabelSelectedLanguage.text = GetLanguageLabelForCode( curLanguageCode );
        }



        /// <summary>
        /// The language defaults to "en" and the font to null when never saved. The toggles take
        /// the fields that Show already read through LoadSettingsFromDisk, and the warning follows
        /// the code now selected in the popup.
        /// </summary>
        private void InitializeMenu()
        {
            SetupLanguagePopup( FENVIBEXPlayerPrefs.GetString( kPrefLanguage, "en" ) );

            SetupFontPopup( FENVIBEXPlayerPrefs.GetString( kPrefFont, null ) );
            
            if ( ToggleNarration != null )
                ToggleNarration.value	= _useNarration;
            if ( ToggleSoundFX != null )
                ToggleSoundFX.value		= _useSoundEffects;
            if ( ToggleMusic != null )
                ToggleMusic.value		= _useMusic;

			UpdateLanguageWarning(PopupLanguage.data as string);

			// finally setup a small delay for initialization to be complete
			StartCoroutine( CoroutineCompleteinitialization() );
        }

    	/// <summary>
    	/// The warning label shows when any available scenario lacks text for the code, stopping at
    	/// the first one found. A null or empty list, or null entries, leave it hidden.
    	/// </summary>
    	private void UpdateLanguageWarning( string languageCode )
    	{
			if( LabelLanguageWarning != null )
			{
				bool noWarning						= true; 
				IEnumerable< Scenario > scenario	= MoMDBManager.DB.GetAvailableScenarios( false );

				if( scenario != null )
				{
					foreach( Scenario s in scenario )
					{
						if( s != null && s.IsLanguageTextSupported( languageCode ) == false )
						{
							noWarning = false;
							break;
						}
					}
				}

				LabelLanguageWarning.gameObject.SetActive( !noWarning );
			}
        }

		IEnumerator CoroutineCompleteinitialization()
		{
			// small delay at the end so that OnChangePopup Language
			// and OnChangePopupFont got time to change during initialization, on very few PCs
			yield return new WaitForEndOfFrame();
			_initialized = true;
		}
	}
}
