/*
 * Pairs a menu entry's name and selected index with a list of sub-entry strings, which
 * AddToSublist appends to in call order.
 */
using System.Collections.Generic;

namespace GravityFighters
{
    class MenuObject
    {
        public string MenuName;

        public int Selected;

        public List<string> subList = new List<string>();

        public MenuObject(string MenuName, int Selected)
        {
            this.MenuName = MenuName;
            
            this.Selected = Selected;
        }

        public void AddToSublist(string stringToAdd)
        {

            subList.Add(stringToAdd);

        }
    }
}
