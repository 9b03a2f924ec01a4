/*
 * Pairs one nozzle with candidate function blocks, offers their name-and-type labels for a choice,
 * and stores the chosen block's index.
 */
using System;
using System.Linq;

namespace BravoVex.MTP_Export
{
    public class MTPFreeNozzle
    {
        internal VisualMTPNozzle nozzle;

        internal VisualMTPFunctionBlock[] blocks;

        /// <summary>
        /// -1 means nothing chosen yet.
        /// </summary>
        internal int selected = -1;

        internal MTPFreeNozzle(VisualMTPNozzle nozzle, VisualMTPFunctionBlock[] blocks)
        {
            this.nozzle = nozzle;
            this.blocks = blocks;
        }

        public String GetNozzle()
        {
            return nozzle.GetNameAndType();
        }
        public String[] GetChoise()
        {
            // Label order matches blocks, so a label's position is the index for SetChoise.
            return blocks.Select(o => o.GetNameAndType()).ToArray();
        }

        public void SetChoise(int index)
        {
            this.selected = index;
        }
    }
}
