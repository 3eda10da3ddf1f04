/*
 * Shows a localized confirmation and reports the choice through the callback given to ShowWarning:
 * true for cancel, false for confirm. The callback is cleared after use, so it runs at most once
 * per ShowWarning. The main menu reads IsShowing to ignore its own buttons meanwhile.
 */
using FENVIBEX.Common;
using UnityEngine;

namespace FENVIBEX.MoM
{
    public class MainMenuDialogWarning : MonoBehaviour
    {
        public delegate void FinishedDelegate( bool canceled );


        protected FinishedDelegate Finished = null;

        [SerializeField]
        private UILabel		_labelWarning;
        [SerializeField]
        private TweenAlpha	_tweenAlpha;

        private bool _isShowing = false;

        public bool IsShowing
        {
            get { return _isShowing; }
        }


        /// <summary>
        /// Replaces any earlier callback without invoking it.
        /// </summary>
        public void ShowWarning( string warningKey, FinishedDelegate finishedCallback )
        {
            _isShowing = true;

            Finished = finishedCallback;
            
            if ( _labelWarning != null )
                _labelWarning.text = Localization.Get( warningKey ); 

            gameObject.SetActive(true);

            if ( _tweenAlpha != null )
                FENVIBEXTools.ResetPlayForward( _tweenAlpha );
        }

        /// <summary>
        /// The fade reverses, but the object itself stays active.
        /// </summary>
        public void Hide()
        {
            _isShowing = false;

            if ( _tweenAlpha != null )
                FENVIBEXTools.ResetPlayReverse( _tweenAlpha );
        }


        public void OnButtonCancel()
        {
            if ( Finished != null )
            {
                Finished( true );
                Finished = null;
            }
            Hide();
        }
        
        public void OnButtonConfirm()
        {
            if ( Finished != null )
            {
                Finished( false );
                Finished = null;
            }
            Hide();
        }

    }

}
