using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

namespace SkinningSample.FrontEnd
{
    public static class GuideHelpers
    {
        public static void SimulateTrialMode(bool yes_simulate)
        {
#if WINDOWS
            Guide.SimulateTrialMode = yes_simulate;
#endif            
        }

        public static void ShowMessageBox_NotAuthorisedToBuy()
        {
            GuideHelpers.ShowMessageBox("Buy", "You are not authorised to buy");         
        }


        public static void ShowMessageBox(string title, string text)
        {
            if( ! CanRequestGuideScreenNow())
            {
                return;
            }

            string[] buttons = { "OK" };

            Guide.BeginShowMessageBox(title
            ,text
            , buttons, 0
            , MessageBoxIcon.None
            , null, null);             
        }

        public static bool CanRequestGuideScreenNow()
        {
#if XBOX360
            return true;
#else
            return ! GuideIsVisible();
#endif
        }

        public static bool GuideIsVisible()
        {
#if XBOX360
            return false;
#else
            bool guideIsVisible = Guide.IsVisible;

            return guideIsVisible;
#endif
        }
        public static bool IsInTrialMode()
        {
#if XBOX360
            return false;
#else
            bool inTrialMode = Guide.IsTrialMode;

            return inTrialMode;
#endif
        }

        public static void TryToBuy(PlayerIndex joypad_i)
        {
            BuyNow(joypad_i);
        }
        
        static void BuyNow(PlayerIndex player_index)
        {

            bool privilege_error_occured = false;

#if XBOX360
            //buying not possible for xbox.

#else
            if(Guide.IsTrialMode)
            {
              if(Guide.IsVisible)
              {
                return;
              }


              var guideGamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[player_index];
              if( guideGamer != null)
              {
                  bool privilege_purchase = guideGamer.Privileges.AllowPurchaseContent;
                  bool privilege_online   = guideGamer.IsSignedInToLive;

                  if( privilege_purchase && privilege_online)
                  {
                      //trial mode. but i'm also signed in. 
                      //if i'm not signed into live, then all this does
                      //is show a message box saying you need an internet connection.

                    if( !Guide.IsVisible)
                    {
                      Guide.ShowMarketplace(player_index);
                    }
                  }
                  else
                  {
                      privilege_error_occured = true;
                  }
              }
              else
              {
                  privilege_error_occured = true;
              }

              if( privilege_error_occured)
              {
                if(!Guide.IsVisible)
                {
                  ShowMessageBox_NotAuthorisedToBuy();
                }
              }
            }
#endif
        }
    }
}
