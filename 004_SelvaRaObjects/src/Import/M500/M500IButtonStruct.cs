/*
 * Walks the four vial slots of an M500ButtonRecord, skipping each slot whose part number contains
 * "000 00000". ConvertIButtonRecToStruct has to run first: it copies the slots into four parallel
 * lists and moves the cursor to the first slot not skipped. The GetCurrent methods read the slot
 * under the cursor, and GetNexVial moves on to the next slot not skipped. After either positioning
 * call returns false, the cursor is at 4 or beyond, so the getters would index past the lists.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Import.M500
{
    public class M500IButtonStruct
    {
        private List<string> VialPartNumbers { get; set; }
        private List<string> VialLotNumbers { get; set; }
        private List<DateTimeOffset?> VialExpirationDates { get; set; }
        private List<decimal?> VialConcentrations { get; set; }

        /// <summary>
        /// Cursor shared by all four lists; 0 to 3 points at a slot, and 4 or more means every
        /// remaining slot was skipped.
        /// </summary>
        private int vNdx = 0;

        public bool ConvertIButtonRecToStruct(M500ButtonRecord bRec)
        {
            // Reset before the null check, so a null record leaves the cursor at 0 over any lists
            // kept from an earlier call.
            vNdx = 0;

            if (bRec == null)
            {
                return false;
            }

            VialPartNumbers = new List<string>
            {
                bRec.Vial0PartNumber,
                bRec.Vial1PartNumber,
                bRec.Vial2PartNumber,
                bRec.Vial3PartNumber
            };
            VialLotNumbers = new List<string>
            {
                bRec.Vial0LotNumber,
                bRec.Vial1LotNumber,
                bRec.Vial2LotNumber,
                bRec.Vial3LotNumber
            };
            VialExpirationDates = new List<DateTimeOffset?>
            {
                bRec.Vial0Expiration,
                bRec.Vial1Expiration,
                bRec.Vial2Expiration,
                bRec.Vial3Expiration
            };
            VialConcentrations = new List<decimal?>
            {
                bRec.Vial0Concentration,
                bRec.Vial1Concentration,
                bRec.Vial2Concentration,
                bRec.Vial3Concentration
            };
            // Contains is called on each part number, so a null entry raises
            // NullReferenceException. Example: if slots 0 and 1 contain the marker, the cursor
            // stops at 2.
            while (vNdx < 4 && VialPartNumbers[vNdx].Contains("000 00000"))
            {
                vNdx++;
            }

            if (vNdx == 4)
            {
                return false;
            }

            return true;
        }

        public string GetCurrentVialPartNumber()
        {
            return VialPartNumbers[vNdx];
        }

        public string GetCurrentVialLotNumber()
        {
            return VialLotNumbers[vNdx];
        }

        public DateTimeOffset? GetCurrentVialExpirationDate()
        {
            return VialExpirationDates[vNdx];
        }

        public decimal? GetCurrentVialConcentration()
        {
            return VialConcentrations[vNdx];
        }

        /// <summary>
        /// Steps past the current slot first, so repeated calls visit each usable slot once; with
        /// usable slots 0 and 3 the cursor goes 0, then 3, then the call returns false.
        /// </summary>
        public bool GetNexVial()
        {
            vNdx++;
            while (vNdx < 4 && VialPartNumbers[vNdx].Contains("000 00000"))
            {
                vNdx++;
            }

            // Tests with >= because a call made after the end pushes the cursor past 4.
            if (vNdx >= 4)
            {
                return false;
            }

            return true;
        }
    }
}
