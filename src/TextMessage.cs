/*
 * Draws one line of text centered in a ship's viewport, fading and optionally scrolling upward.
 * Each DrawTextMessage call is one step. The first call lifts the message by its stack offset;
 * after that, every call ages it, dims it, moves it and draws it, and sets IsDeleted once it has
 * faded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

//==============================================================================
// textMessage class.
//==============================================================================

namespace GravityFighters
{ 
public class TextMessage
{
       string aTextMessage;

       public bool IsDeleted = false;

       public Vector2 Pos;

       public int lifeTime;

       public int alpha = 255;

       private bool firstTime = true;

       public int ShipNumber;

       public bool Scroll = true;
       
       /// <summary>
       /// Set only by the five-argument constructor. With the other constructors it stays 0, so the
       /// first-draw lift is just 40.
       /// </summary>
       private int TextmessageCount;

       public TextMessage(string Message, Vector2 Pos, int ShipNumber)
       {
           this.aTextMessage = Message;
           this.Pos = Pos;
           this.ShipNumber = ShipNumber;

       }
    
       public TextMessage(string Message, Vector2 Pos, int ShipNumber,int TextmessageCount, bool Scroll)
       {
           this.aTextMessage = Message;
           this.Pos = Pos;
           this.ShipNumber = ShipNumber;
           this.TextmessageCount = TextmessageCount;
           this.Scroll = Scroll;
       }

       public TextMessage(string Message, Vector2 Pos, int ShipNumber, bool Scroll)
       {
           this.aTextMessage = Message;
           this.Pos = Pos;
           this.ShipNumber = ShipNumber;
           this.Scroll = Scroll;
       }

        public void DrawTextMessage(ref SpriteBatch spriteBatch, ref SpriteFont font, ref Ship[] myShip, int TextMessageCount)
       {


           // The lift uses this TextmessageCount field. The TextMessageCount argument only affects
           // the layer depth.
           if (firstTime)
           {
               // Lifts by 35 per stacked message plus 40, so a count of 2 moves the message up
               // 110.
               Pos.Y -= TextmessageCount * 35+40;
               firstTime = false;
           }
           
           lifeTime++;
           
           // Alpha starts at 255 and drops by one per call, so IsDeleted is set on the 251st call,
           // when alpha reaches 4.
           if (alpha > 0)
                   alpha--;
           if (alpha < 5)
               IsDeleted = true;

           if(Scroll)
           Pos.Y -= .5f;

           // Color(alpha, alpha, alpha) keeps the text fully opaque and darkens it toward black as
           // alpha falls.
           DrawCenteredString(ref font, .99f, aTextMessage, new Color(alpha, alpha, alpha), 22, ref spriteBatch, ref myShip, TextMessageCount);


       }


       public void DrawCenteredString(ref SpriteFont lfont, float depth, string text, Color color, int fontsize, ref SpriteBatch spriteBatch, ref Ship[] myShip)
       {
           // Estimates half the text width as 0.3 times fontsize per character. For example, 10
           // characters at size 22 start 66 left of the viewport center.
           spriteBatch.DrawString(lfont, text, new Vector2(myShip[ShipNumber].ScreenX + myShip[ShipNumber].ScreenWidth / 2 - fontsize * 0.3f * text.Length, Pos.Y - 40), color, 0, new Vector2(0, 0), 1, SpriteEffects.None, depth + 0.00001f);
       }

       public void DrawCenteredString(ref SpriteFont lfont, float depth, string text, Color color, int fontsize, ref SpriteBatch spriteBatch, ref Ship[] myShip, int TextMessageCount)
       {
           // Adds 0.00001 per count to the layer depth, so messages with different counts do not
           // share one depth.
           spriteBatch.DrawString(lfont, text, new Vector2(myShip[ShipNumber].ScreenX + myShip[ShipNumber].ScreenWidth / 2 - fontsize * 0.3f * text.Length, Pos.Y - 40), color, 0, new Vector2(0, 0), 1, SpriteEffects.None, depth + 0.00001f*TextMessageCount);
       }
    }
}
