/*
 * Holds the content names, game mode and credits that describe one level, as public fields set by
 * its two constructors. Nothing here checks or loads the names; they are stored exactly as passed,
 * null included.
 */
using System.Collections.Generic;

namespace GravityFighters
{
    public class Level
    {
        public string frontTextureName;
        public string undestructableName;
        public string backGroundName;
        public string songName;
        public string effectName;
        public string gameMode;
        public string contentTextureName; // "2 players"
        public string contentTexture3pName; // "3players"
        public string loadingTextureName;
        /// <summary>
        /// Starts empty; neither constructor adds to it.
        /// </summary>
        public List<string> Credits = new List<string>();
        /// <summary>
        /// Defaults to an empty string, and the nine-argument constructor leaves it that way.
        /// </summary>
        public string waterTextureName = "";

        /// <summary>
        /// Sets every name field except waterTextureName.
        /// </summary>
        public Level(string frontTextureName, string undestructableName, string backGroundName, string contentTextureName, string songName, string effectName, string gameMode, string contentTexture3pName, string loadingTextureName)
        {
            this.frontTextureName = frontTextureName;
            this.backGroundName = backGroundName;
            this.undestructableName = undestructableName;
            this.songName = songName;
            this.contentTexture3pName = contentTexture3pName;
            this.effectName = effectName;
            this.gameMode = gameMode;
            this.contentTextureName = contentTextureName;
            this.loadingTextureName = loadingTextureName;
        }
        /// <summary>
        /// Does the same as the nine-argument constructor and also stores waterTextureName.
        /// </summary>
        public Level(string frontTextureName, string undestructableName, string backGroundName, string contentTextureName, string songName, string effectName, string gameMode, string contentTexture3pName, string loadingTextureName, string waterTextureName)
        {
            this.frontTextureName = frontTextureName;
            this.backGroundName = backGroundName;
            this.undestructableName = undestructableName;
            this.songName = songName;
            this.contentTexture3pName = contentTexture3pName;
            this.effectName = effectName;
            this.gameMode = gameMode;
            this.contentTextureName = contentTextureName;
            this.loadingTextureName = loadingTextureName;
            this.waterTextureName = waterTextureName;
        }
    }
}
