/*
 * Runs the title screen. After waiting for the database, and up to three seconds for the asset
 * loader, it plays an intro of fades and camera tweens. It then shows a companion reminder on
 * first startup, a new-content promo when the app version changed, or else the logo and buttons.
 * The reminder and promo lead on to the logo and buttons only when their hide methods run. New
 * game and continue go through MainMenuDialogWarning, whose IsShowing state also blocks menu
 * switching and quitting.
 */
using System.Collections;
using FENVIBEX.Common;
using UnityEngine;
using AssetBundles;

namespace FENVIBEX.MoM
{
    public class  MainMenuController : MonoBehaviour, ILanguageChangedListener
    {
        /// <summary>
        /// Static, so it holds for the whole run; when it is false, DisplayPromo always reports no
        /// promo.
        /// </summary>
        static public bool DisplayNewPromo = true;

        public UIPanel		PanelMainMenu;
        public GameObject	MenuMain;
        public GameObject	MenuSub;
        public GameObject	QuitButton;

        public GameObject	InputBlocker;	

        public TweenAlpha	TweenMansionsLogo;	// Logo
        public UISprite		ScreenTransitioner;	// Fade-screen panel
        public TweenAlpha	TweenScreenTransitioner;

        public TweenAlpha[]		TweenButtons;	// Buttons
        public TweenAlpha		TweenFog;		// "Main Lobby" fog

        // CAMERA
        public TweenPosition	CameraMansionTween;
        public TweenPosition	CameraGateTween;
        public Animator			CameraIdleAnimation;

        public TweenAlpha		CompanionAlpha;
        public TweenScale		CompanionScale;

        // NEW CONTENT PROMO
        public ParticleSystem[]	NewContentFX;
        public TweenAlpha		NewContentAlpha;
        public TweenScale		NewContentScale;

        // BUTTONS
        public UITweener[] MainMenuTweeners;
        public UITweener[] SubMenuTweeners;

        public Common.MenuOptions MenuOptions;

        [SerializeField]
        private UIButton				ButtonNewGame;
        [SerializeField]
        private UIButton				ButtonContinue;

        [SerializeField]
        private MainMenuDialogWarning	DialogWarning;
        [SerializeField]
        private TransitionController	Transitioner;
		[SerializeField]
		private Material 				MatLogo;

	    private bool					_doesSaveExist;

        // Update is called once per frame
        void Update()
        {
            //DISABLE MAIN MENU BUTTONS IF ASSETBUNDLE DOWNLOADS IN PROGRESS
            bool isDownloading  = AssetBundleManager.IsBusy;
            // Every frame, both buttons are disabled while any bundle download is busy. Continue
            // also needs the save file found by the single check in Start.
            if ( ButtonNewGame != null )
                ButtonNewGame.isEnabled = !isDownloading;
            
            if ( ButtonContinue != null )
                ButtonContinue.isEnabled = !isDownloading && _doesSaveExist;
        }

        /// <summary>
        /// Applies stored audio settings before the intro starts the ambient loop, and caches
        /// whether a save file exists for Update.
        /// </summary>
        void Start()
        {
            MenuOptions.LoadSettingsFromDisk();
			_doesSaveExist = GameSerializer.DoesSaveFileExist();

            StartCoroutine( CoroutineShowFirstTime() );
        }

        
        /// <summary>
        /// Both menu switches are ignored while the warning dialog is up. Each plays one group of
        /// tweeners forward and the other in reverse, with InputBlocker active for the 0.4 seconds
        /// the tweens take.
        /// </summary>
        public void ShowMainMenu()
        {
            if ( DialogWarning != null && DialogWarning.IsShowing == true )
            {
                return;
            }

            AudioController.PlaySound( SoundID.UI_Button1 );

            for ( int iTweener = 0; iTweener < MainMenuTweeners.Length; ++iTweener )
            {
                FENVIBEXTools.ResetPlayForward( MainMenuTweeners[iTweener] );
            }

            for ( int iTweener = 0; iTweener < SubMenuTweeners.Length; ++iTweener )
            {
                FENVIBEXTools.ResetPlayReverse( SubMenuTweeners[iTweener] );
            }

            StartCoroutine( CoroutineSwitchMenus() );
        }

        
        public void ShowSubMenu()
        {
            if ( DialogWarning != null && DialogWarning.IsShowing == true )
            {
                return;
            }

            AudioController.PlaySound( SoundID.UI_Button1 );

            for ( int iTweener = 0; iTweener < MainMenuTweeners.Length; ++iTweener )
            {
                FENVIBEXTools.ResetPlayReverse( MainMenuTweeners[iTweener] );
            }

            for ( int iTweener = 0; iTweener < SubMenuTweeners.Length; ++iTweener )
            {
                FENVIBEXTools.ResetPlayForward( SubMenuTweeners[iTweener] );
            }

            StartCoroutine( CoroutineSwitchMenus() );
        }

        public void Show()
        {
            gameObject.SetActive( true );
        }


        public void Hide()
        {
            gameObject.SetActive( false );
        }

        /// <summary>
        /// Subscribes to Finished without duplicating the handler. OnOptionsFinished unsubscribes
        /// and shows this menu again once MenuOptions.Hide actually closes the options screen.
        /// </summary>
        public void ShowOptions()
        {
            Hide();
            if ( MenuOptions != null )
            {
                MenuOptions.Finished -= OnOptionsFinished;
                MenuOptions.Finished += OnOptionsFinished;
                MenuOptions.Show();
            }
        }

        public void QuitApplication()
        {
            if ( DialogWarning != null && DialogWarning.IsShowing == true )
            {
                return;
            }
            Application.Quit();
        }

        /// <summary>
        /// With save data, the player must confirm, and a click while the dialog is open does
        /// nothing. Without save data, OnNewGameWarningClosed gets false, meaning not canceled, so
        /// setup starts at once.
        /// </summary>
        public void OnButtonNewGameClicked()
        {
            AudioController.PlaySound( SoundID.UI_Button1 );
            if ( GameData.HasSaveData() == true )
            {
                if ( DialogWarning != null && DialogWarning.IsShowing == false )
                {
                    DialogWarning.ShowWarning( "UI_WARNING_NEW_GAME", OnNewGameWarningClosed );
                }
            }
            else
            {
                OnNewGameWarningClosed( false );
            }
        }

        /// <summary>
        /// Continue always asks for confirmation. It is ignored when there is no save data or the
        /// dialog is already open.
        /// </summary>
        public void OnButtonContinueClicked()
        {
            AudioController.PlaySound( SoundID.UI_Button1 );
            
            if ( GameData.HasSaveData() == false )
                return;

            if ( DialogWarning != null && DialogWarning.IsShowing == false )
            {
                DialogWarning.ShowWarning( "UI_WARNING_SAVED_GAME", OnContinueGameWarningClosed );
            }
        }

        IEnumerator CoroutineSwitchMenus()
        {
            InputBlocker.SetActive( true );
            yield return new WaitForSeconds( 0.4f );
            InputBlocker.SetActive( false );
        }


        IEnumerator CoroutineShowFirstTime()
        {
            // The transitioner is sized 10 units past the panel in each direction, so a 1920 by
            // 1080 panel gives 1930 by 1090. The wait for the database has no limit.
            ScreenTransitioner.SetDimensions(  (int)PanelMainMenu.width + 10, (int)PanelMainMenu.height + 10 );
            ScreenTransitioner.gameObject.SetActive( true );

            // HACK: HACK: WAIT FOR MOMDBManager
            while ( MoMDBManager.IsInitialized == false )
            {
                yield return null;
            }

            // HACK: HACK: WAIT FOR MoM_AssetLoader - WORKED ON A DEVICE
            float delay = 3.0f;
            // The loader is polled every 0.1 seconds of scaled time but timed in real time. After
            // 3 seconds the intro continues anyway, and CoroutineLoadLogo then skips the logo.
            WaitForSeconds assetLoaderQueryDelay = new WaitForSeconds(0.1f);
            float startTime = Time.realtimeSinceStartup;
            while (MoM_AssetLoader.IsInitialized == false)
            {
                if (Time.realtimeSinceStartup - startTime > delay)
                {
                    break;
                }
                yield return assetLoaderQueryDelay;
            }

			AudioController.PlayAmbient( LoopID.Ambient_MainMenu, true );

            CameraMansionTween.gameObject.transform.position = CameraMansionTween.to;
            CameraGateTween.gameObject.transform.position = CameraGateTween.to;

            // Buttons are made transparent and the logo hidden, so they appear only when
            // CoroutineDisplayLogoAndButtons fades them in.
            foreach ( TweenAlpha tween in TweenButtons )
            {
                tween.GetComponent<UIWidget>().alpha = 0f;
            }
            TweenMansionsLogo.gameObject.SetActive( false );

            // The logo loads before the fade-in, in the stored language or "en". The timeline then
            // runs: 0.5 seconds plus a frame, fade and crows, 0.25 seconds, fog and camera moves,
            // 2.5 seconds, and 1.5 more seconds before a reminder or promo.
            yield return StartCoroutine( CoroutineLoadLogo( FENVIBEXPlayerPrefs.GetString( Common.MenuOptions.kPrefLanguage, "en" ) ) );

            yield return new WaitForSeconds( 0.5f );

            yield return null;

            TweenScreenTransitioner.PlayForward();
            AudioController.PlaySound( SoundID.TitleScreen_Crows );

            yield return new WaitForSeconds( 0.25f );

            FENVIBEXTools.ResetPlayForward( TweenFog );
            FENVIBEXTools.ResetPlayForward( CameraGateTween );
            FENVIBEXTools.ResetPlayForward( CameraMansionTween );

            yield return new WaitForSeconds( 2.5f );

            // The first-startup pref defaults to true and is cleared only when the reminder is
            // hidden. Neither branch shows the buttons itself; that waits for
            // HideCompanionReminder or HideNewContentPromo.
            if ( FENVIBEXPlayerPrefs.GetBool( "PREF_KEY_ISFIRSTSTARTUP", true ) == true )
            {
                yield return new WaitForSeconds( 1.5f );
                ShowCompanionReminder();
            }
            // Check if we should show the CompanionReminder or New Content messages
            else if ( DisplayPromo() )
            {
                yield return new WaitForSeconds( 1.5f );
                ShowNewContentPromo();
            }
            else
            {
                StartCoroutine( CoroutineDisplayLogoAndButtons() );
            }
        }

		/// <summary>
		/// A null stored version differs from any non-null current one, so a first run counts as
		/// new. The version is saved only at the end of CoroutineDisplayLogoAndButtons, so the
		/// promo returns on each launch until that sequence completes.
		/// </summary>
		private bool DisplayPromo()
		{
			if( DisplayNewPromo )
			{
				string lastKnownVersion = FENVIBEXPlayerPrefs.GetString( "PREF_LASTKNOWNVERSION", null );
				string currentVersion	= Version.AppVersion;	
				return lastKnownVersion != currentVersion;
			}
			return false;
		}

        public void ShowCompanionReminder()
        {
            AudioController.PlaySound( SoundID.UI_UISlideIn );
            CompanionAlpha.gameObject.SetActive( true );
            CompanionAlpha.PlayForward();
            CompanionScale.PlayForward();
        }

        public void ShowNewContentPromo()
        {
            AudioController.PlaySound( SoundID.UI_NewContent );
            NewContentAlpha.gameObject.SetActive( true );
            NewContentAlpha.PlayForward();
            NewContentScale.PlayForward();
        }

        public IEnumerator CoroutineDisplayLogoAndButtons()
        {
            // Input stays blocked for the 1.5 seconds the fades take. Saving the version at the
            // end stops DisplayPromo from firing again for this version.
            InputBlocker.SetActive( true );

            TweenMansionsLogo.gameObject.SetActive( true );
            FENVIBEXTools.ResetPlayForward( TweenMansionsLogo );

            foreach ( TweenAlpha tween in TweenButtons )
                tween.PlayForward();

            Show();
            
            yield return new WaitForSeconds( 1.5f );

            CameraIdleAnimation.enabled = true;
            InputBlocker.SetActive( false );
            FENVIBEXPlayerPrefs.SetString( "PREF_LASTKNOWNVERSION", Version.AppVersion );
        }

        public void HideCompanionReminder()
        {
            StartCoroutine( CoroutineHideCompanionReminder() );
        }

        /// <summary>
        /// Waits for the scale tween to finish reversing before deactivating, pauses 0.25 seconds,
        /// then starts the next step. The first-startup flag is cleared only after that step has
        /// begun.
        /// </summary>
        IEnumerator CoroutineHideCompanionReminder()
        {
            AudioController.PlaySound( SoundID.UI_UISlideOut );
            CompanionAlpha.PlayReverse();

            yield return StartCoroutine( FENVIBEXTools.CoroutinePlayReverse( CompanionScale ) );

            CompanionAlpha.gameObject.SetActive( false );

            yield return new WaitForSeconds( 0.25f );

            if ( DisplayPromo() )
            {
                ShowNewContentPromo();
            }
            else
            {
                StartCoroutine( CoroutineDisplayLogoAndButtons() );
            }
            FENVIBEXPlayerPrefs.SetBool( "PREF_KEY_ISFIRSTSTARTUP", false );
        }

        public void HideNewContentPromo()
        {
            StartCoroutine( CoroutineHideNewContentPromo() );
        }

        IEnumerator CoroutineHideNewContentPromo()
        {
            // Particles are stopped and cleared first, so none remain while the panel fades out.
            foreach ( ParticleSystem effect in NewContentFX )
            {
                effect.Stop();
                effect.Clear();
            }

            AudioController.PlaySound( SoundID.UI_UISlideOut );
            NewContentAlpha.PlayReverse();
            yield return StartCoroutine( FENVIBEXTools.CoroutinePlayReverse( NewContentScale ) );
            NewContentAlpha.gameObject.SetActive( false );

            yield return new WaitForSeconds( 0.25f );

            StartCoroutine( CoroutineDisplayLogoAndButtons() );
        }

        private void OnOptionsFinished()
        {
            if ( MenuOptions != null )
            {
                MenuOptions.Finished -= OnOptionsFinished;
            }
            Show();
        }

        private void OnNewGameWarningClosed( bool canceled )
        {
            if ( canceled == false )
            {
                Transitioner.TransitionToSetup();
            }
        }

        private void OnContinueGameWarningClosed( bool canceled )
        {
            if ( canceled == false )
            {
                // This runs inside the dialog's Finished callback, before OnButtonConfirm calls
                // Hide, so the second warning waits 0.5 seconds rather than being hidden at once.
                ErrorCode error = Transitioner.TransitionToSavedGameScreen();
                if ( error == ErrorCode.IAP_NOT_OWNED )
                {
                    StartCoroutine( CoroutineShowWarning( 0.5f, "IAP_ERROR_NOT_OWNED", null ) );
                }
            }
        }

        IEnumerator CoroutineShowWarning( float delaySeconds, string keyWarning, MainMenuDialogWarning.FinishedDelegate finishedCallback )
        {
            if ( DialogWarning != null )
            {
                if ( delaySeconds > 0f )
                {
                    yield return new WaitForSeconds( delaySeconds );
                }
                DialogWarning.ShowWarning( keyWarning, finishedCallback );
            }
        }


		public void	OnLanguageChanged( object languageCode )
		{		
			// The coroutine runs on the persistent object because this menu is inactive while
			// options are open, and Unity cannot start coroutines on an inactive object.
			if( languageCode != null )
				PersistantGameObject.Instance.StartCoroutine( CoroutineLoadLogo( languageCode.ToString() ));
		}


        IEnumerator CoroutineLoadLogo( string languageCode )
        {
            // When the loader is not ready, the material keeps its texture. For "de", the bundle
            // is "textures/logomad20/de" and the asset "Logo_MAD20_DE". A missing texture or
            // material triggers the English retry, and a null request skips loading and unloading
            // alike.
            if ( true == MoM_AssetLoader.IsInitialized )
            {
                // Get texture asset bundle for level's language
                string         textureALBName    = GetLogoAssetBundleName( languageCode );
                AssetBundleLoadAssetOperation   abRequest = AssetBundleManager.LoadAssetAsync( textureALBName, GetLogoAssetName( languageCode ), typeof( Texture2D ) );
				if ( abRequest != null )
				{
					yield return abRequest;
					Texture2D textureLogo = abRequest.GetAsset<Texture2D>();	
				
					if ( null != textureLogo && MatLogo != null) 
					{
						MatLogo.mainTexture = textureLogo;
					}
					else // let's use the English as fallback
					{
						AssetBundleManager.UnloadAssetBundle( textureALBName );
						textureALBName    = GetLogoAssetBundleName( "en" );
						abRequest	= AssetBundleManager.LoadAssetAsync( textureALBName, GetLogoAssetName( "en" ), typeof( Texture2D ) );
						if ( abRequest != null )
						{
							yield return abRequest;
							textureLogo = abRequest.GetAsset<Texture2D>();
				
							if ( null != textureLogo && MatLogo != null ) 
							{
								MatLogo.mainTexture = textureLogo;
							}
						}
					}
					// Unloads whichever bundle was loaded last; after a fallback, the language's own
					// bundle was unloaded before the English one was loaded.
					AssetBundleManager.UnloadAssetBundle( textureALBName );
				}
            }
        }

		static private string GetLogoAssetBundleName( string languageCode )
		{
			return "textures/logomad20/" + languageCode;
		}

		static private string GetLogoAssetName( string languageCode )
		{
			return "Logo_MAD20_" + languageCode.ToUpper();
		}
    }
}
