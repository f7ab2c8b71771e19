/*
 * Holds six per-cell boolean flags as a serializable value bag. Two flags say whether the cell's
 * width and height may be modified, and four enable linking toward its top, down, left and right
 * neighbours. There is no logic or validation, and every flag starts false until a caller sets it.
 */
using System;
namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    [Serializable]
    public class CCellPropertyInfo
    {
        /// <summary>
        /// Each setter writes only its own field, so the width, height and link flags never change
        /// one another.
        /// </summary>
        private bool modifyWidth;
        private bool modifyHeight;
        private bool enableTopLink;
        private bool enableDownLink;
        private bool enableLeftLink;
        private bool enableRightLink;

        public bool ModifyWidth
        {
            get { return this.modifyWidth; }
            set { this.modifyWidth = value; }
        }

        public bool ModifyHeight
        {
            get { return this.modifyHeight; }
            set { this.modifyHeight = value; }
        }

        public bool EnableTopLink
        {
            get { return this.enableTopLink; }
            set { this.enableTopLink = value; }
        }

        public bool EnableDownLink
        {
            get { return this.enableDownLink; }
            set { this.enableDownLink = value; }
        }

        public bool EnableLeftLink
        {
            get { return this.enableLeftLink; }
            set { this.enableLeftLink = value; }
        }

        public bool EnableRightLink
        {
            get { return this.enableRightLink; }
            set { this.enableRightLink = value; }
        }      
    }
}
