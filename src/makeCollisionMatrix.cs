/*
 * Builds a per-pixel collision grid and a level's object lists from three textures, and keeps a
 * snapshot so the level can be reset. CreateCollisionMatrix marks each cell 0 for a transparent
 * pixel and 1 otherwise, then sets cells under opaque undestructable pixels to 2. It then scans
 * the content texture for marker colors that place bases, the flag, presents and the water line.
 * It copies the grid, presents, bases and flag into the Old fields, and RestoreCollisionMatrix
 * copies them back, so Restore needs a prior Create.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;


namespace GravityFighters
{
    public class makeCollisionMatrix
    {

       /// <summary>
       /// Both grids are indexed [x, y] and hold 4096 by 4096 cells, so textures wider or taller
       /// than that do not fit.
       /// </summary>
       public int[,] CollisionMatrixOld = new int[4096, 4096];

       public int[,] CollisionMatrix = new int[4096, 4096];

       public bool[,] ShipMatrix = new bool[40, 40];

       public Rectangle Screen;

       private int FlagOldX;

       private int FlagOldY;

       public bool MatrixCreated;

       public int TimesCreated;

       private List<Base> BaseListOld;

       private List <Present> PresentsOld;

       public void CreateCollisionMatrix(ref Texture2D LocalCollisionTexture, ref Texture2D LocalUndestructable, 
           ref Vector2 FlagPosition, ref List<Present> presents, ref Texture2D ContentTexture, 
           int CollisionMatrixScale, ref List<Base> lBaseList, int NumberOfPlayers, ref int WaterStartPos)
       {
           TimesCreated++;
           // Screen spans the collision texture. The other two textures are read into the same
           // buffer with the same loops, so they are expected to have the same size.
           Screen = new Rectangle(0, 0, LocalCollisionTexture.Width, LocalCollisionTexture.Height);
           Color[] CollisionMatrixData = new Color[LocalCollisionTexture.Width * LocalCollisionTexture.Height];
           // Empties the incoming lists first, so they end up holding only what this scan finds.
           presents.Clear();
           lBaseList.Clear();

           LocalCollisionTexture.GetData<Color>(CollisionMatrixData);
           Color ForegroundColorComparer = Color.White;
           ForegroundColorComparer.A = 128;

           for (int y = Screen.Top; y < Screen.Bottom; y++)
           {
               for (int x = Screen.Left; x < Screen.Right; x++)
               {
                      // Pixel data is row-major, so (x, y) sits at y * Width + x. Color equality
                      // compares all four channels, alpha included.
                      if (CollisionMatrixData[y * Screen.Width + x] == Color.Transparent)
                      {
                          CollisionMatrix[x , y] = 0;
                          CollisionMatrixOld[x, y] = 0;
                   }
                   else
                   {
                       CollisionMatrix[x , y] = 1; // Set bit to 1;
                       CollisionMatrixOld[x, y] = 1; // Set bit to 1;
                  }
               }
           }

           LocalUndestructable.GetData<Color>(CollisionMatrixData);
           for (int y = Screen.Top; y < Screen.Bottom; y++)
           {
               for (int x = Screen.Left; x < Screen.Right; x++)
               {
                   // A transparent undestructable pixel leaves the first pass's 0 or 1. Any other
                   // pixel sets 2, even over a transparent collision pixel.
                   if (CollisionMatrixData[y * Screen.Width + x] == Color.Transparent)
                   {
                   }
                   else
                   {
                       CollisionMatrix[x, y] = 2;
                       CollisionMatrixOld[x, y] = 2;
                   }
               }
           }

           ContentTexture.GetData<Color>(CollisionMatrixData);
           for (int y = Screen.Top; y < Screen.Bottom; y++)
           {
               for (int x = Screen.Left; x < Screen.Right; x++)
               {
                   if (CollisionMatrixData[y * Screen.Width + x] == Color.White)
                   {
                       // Bases keep raw pixel coordinates, while the flag, presents and water line
                       // below are multiplied by CollisionMatrixScale. With scale 4, pixel (10,
                       // 20) gives a present at (40, 80).
                       lBaseList.Add(new Base(x, y));
                   }

                   if (CollisionMatrixData[y * Screen.Width + x] == Color.CornflowerBlue)
                   {
                       // The scan runs top to bottom, left to right, so if there are several
                       // marker pixels the last one wins. If there are none, FlagPosition keeps
                       // its incoming value. The same holds for WaterStartPos.
                       FlagPosition = new Vector2(x * CollisionMatrixScale, y * CollisionMatrixScale);
                   }

                   if (CollisionMatrixData[y * Screen.Width + x] == Color.LimeGreen) 
                      presents.Add(new Present(x * CollisionMatrixScale, y * CollisionMatrixScale, "HomingMissile"));
                   if (CollisionMatrixData[y * Screen.Width + x] == Color.Red) 
                       presents.Add(new Present(x * CollisionMatrixScale, y * CollisionMatrixScale, "ClusterBomb"));
                   if (CollisionMatrixData[y * Screen.Width + x] == Color.Beige) 
                       presents.Add(new Present(x * CollisionMatrixScale, y * CollisionMatrixScale, "Bomb"));
                   if (CollisionMatrixData[y * Screen.Width + x] == Color.Brown) 
                       presents.Add(new Present(x * CollisionMatrixScale, y * CollisionMatrixScale, "Missile"));
                   if (CollisionMatrixData[y * Screen.Width + x] == Color.Chocolate) 
                   {

                       presents.Add(new Present(x * CollisionMatrixScale, y * CollisionMatrixScale, "Star"));


                   }
                   if (CollisionMatrixData[y * Screen.Width + x] == new Color(200, 192, 62)) presents.Add(new Present(x * CollisionMatrixScale, y * CollisionMatrixScale, "Shield"));

                   if (CollisionMatrixData[y * Screen.Width + x] == new Color(243, 145 , 11))
                       WaterStartPos = y * CollisionMatrixScale;
               }
           }

           // Three players reuse the first two bases found, so the content texture must hold at
           // least two white pixels.
           if (NumberOfPlayers == 3)
           {
               lBaseList.Add(lBaseList[0]);
               lBaseList.Add(lBaseList[1]);
           }

           PresentsOld = new List<Present>();
           foreach (Present p in presents)
           {
               // Snapshot presents are rebuilt from x, y and type rather than kept as the live
               // objects.
               PresentsOld.Add(new Present(p.x, p.y, p.type));
           }

           BaseListOld = new List<Base>();
           foreach (Base C in lBaseList)
           {
               BaseListOld.Add(C);
           }

           // The flag position is saved truncated to whole numbers.
           FlagOldX = (int)FlagPosition.X;
           FlagOldY = (int)FlagPosition.Y;
       }

       public void RestoreCollisionMatrix(ref List<Base> BaseList,  ref List<Present> Presents, ref Vector2 FlagPosition)
       {
           for (int y = Screen.Top; y < Screen.Bottom; y++)
           {
               for (int x = Screen.Left; x < Screen.Right; x++)
               {

                   // Returns every cell changed since Create to its saved 0, 1 or 2.
                   CollisionMatrix[x, y] = CollisionMatrixOld[x, y];
               }
           }

           FlagPosition.X = FlagOldX;
           FlagPosition.Y = FlagOldY;

           BaseList.Clear();
           Presents.Clear();
           
           // Restored presents are new copies, so the snapshot stays as built for the next
           // restore.
           foreach (Present p in PresentsOld)
           {
               Presents.Add(new Present(p.x, p.y, p.type));
           }
           foreach (Base C in BaseListOld)
           {
               BaseList.Add(C);
           }

       }
    }
}
