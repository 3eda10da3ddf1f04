/*
 * Shows one of three child menus at a time. HideAll deactivates all three; ShowCollectionMenu then
 * activates MainMenu, and ShowMenu activates the menu it is given, leaving all three hidden when
 * that is null.
 */
using FENVIBEX.Common;
using UnityEngine;

namespace FENVIBEX.MoM
{
    public class MenuCollectionManager : MonoBehaviour
    {
        public GameObject MainMenu;
        public GameObject Edition2ndMenu;
        public GameObject Edition1stMenu;

        public void ShowCollectionMenu()
        {
            AudioController.PlaySound( SoundID.UI_Button1 );
            gameObject.SetActive( true );
            HideAll();

            MainMenu.SetActive( true ); // show main menu
        }

        public void Hide()
        {
            gameObject.SetActive( false );
            AudioController.PlaySound( SoundID.UI_Button1 );
        }

        public void ShowMenu( GameObject menu )
        {
            HideAll();
            if ( menu != null )
            {
                AudioController.PlaySound( SoundID.UI_Button1 );
                menu.SetActive( true );
            }
        }

        public void HideAll()
        {
            MainMenu.	   SetActive( false );
            Edition2ndMenu.SetActive( false );
            Edition1stMenu.SetActive( false );
        }
    }
}
