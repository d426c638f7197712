/*
 * Computes an item's gold cost from its template and several 2DA tables cached by TwoDAManager.
 * GetItemCost is the entry point: it gathers per-property values through
 * DetermineMultipliersAndSpellCosts, which reads each property's row in itempropdef, its subtype
 * table and its cost table through the Get*Cost helpers. Properties are split into cast-spell
 * costs, a positive multiplier sum and a negative multiplier sum; damage reductions add to the
 * positive sum. The two multiplier sums are squared and scaled, then added to the template's base
 * cost and spell costs, multiplied by the base item's multiplier and by the stack size.
 */
using System;
using DaltaVex.IO.TwoDA;
using System.Globalization;
using IxvaBex.NWN2.Data.Templates;
namespace IxvaBex.NWN2.Data
{
    /// <summary>
    /// class that will calculate and return the costs of an item
    /// </summary>
    class NWN2ItemCostCalculator
    {
        /// <summary>
        /// Scale applied to each squared multiplier sum, so a positive sum of 2 adds 1000 * 2 * 2 =
        /// 4000.
        /// </summary>
        private const int MULTIPLIER = 1000;

        /// <summary>
        /// Cost per iprp_damagereduction row, filled once in the constructor and indexed by a
        /// reduction's DamageAmount; unpopulated rows stay 0.
        /// </summary>
        private float[] damageReductionCosts;
        private TwoDAFile baseItemsFile;
        private TwoDAFile itemPropDefFile;
        private TwoDAFile damageReductionFile;

        /// <summary>
        /// constructor.  cache all the 2da work we need to do later
        /// </summary>
        public NWN2ItemCostCalculator()
        {
            baseItemsFile = TwoDAManager.Instance.Get("baseitems");
            itemPropDefFile = TwoDAManager.Instance.Get("itempropdef");
            damageReductionFile = TwoDAManager.Instance.Get("iprp_damagereduction");
            // The array holds RowCount + 1 entries and the loop visits every index, including
            // RowCount itself.
            damageReductionCosts = new float[damageReductionFile.RowCount+1];
            TwoDAColumn costColumn = damageReductionFile["Cost"];
            for (int i = 0; i < damageReductionCosts.Length; i++)
            {
                damageReductionCosts[i] = 0;
                if(costColumn.IsPopulatedValue(i))
                {
                    damageReductionCosts[i] = float.Parse(costColumn.LiteralValue(i), NumberFormatInfo.InvariantInfo);
                }
            }
        }
        /// <summary>
        /// utility function to determine the cost of an item.  this is a utility function
        /// that uses a set of scripts that are in NWN properly
        /// </summary>
        /// <param name="itemBlueprint"></param>
        /// <returns></returns>
        public uint GetItemCost(NWN2ItemTemplate itemBlueprint)
        {
            if (null == itemBlueprint)
            {
                return 0;
            }
            int iCost = 0;
            float positiveMultiplierAmount = 0;
            float negativeMultiplierAmount = 0;
            float spellCosts = 0;
            // The three out values start at zero inside the call, so the initial values here are
            // only placeholders.
            DetermineMultipliersAndSpellCosts(itemBlueprint, out positiveMultiplierAmount, out negativeMultiplierAmount, out spellCosts);
            float fxCost = (float)itemBlueprint.CalculateBaseCosts();
            fxCost += spellCosts;
            fxCost += MULTIPLIER * (positiveMultiplierAmount * positiveMultiplierAmount);
            // The negative sum is squared, so it is subtracted whatever its sign: a sum of -1 or 1
            // both remove 1000.
            fxCost -= MULTIPLIER * negativeMultiplierAmount* negativeMultiplierAmount;
            fxCost *= GetBaseMultiplier(itemBlueprint);
            // Truncation to int happens before the stack multiply, so fxCost 2.9 with a stack of
            // 10 gives 20, not 29.
            iCost = ((int)fxCost) * GetMaxStack(itemBlueprint);
            if(iCost < 0)
            {
                iCost = 0;
            }
            // A fractional result in [0, 1) truncates to 0 and is raised to 1, so only a negative
            // fxCost yields 0.
            if (iCost == 0 && fxCost < 1 && fxCost >= 0)
            {
                iCost = 1;
            }
            return (uint)iCost;
        }

        /// <summary>
        /// Iterate through the itemproperties in the item and then evaluate how much it
        /// should cost in NWN.  this does some 2da bullshit that is ugly!
        /// </summary>
        /// <param name="itemBlueprint"></param>
        /// <param name="positiveMultiplierAmount"></param>
        /// <param name="negativeMultiplierAmount"></param>
        /// <param name="spellCosts"></param>
        private void DetermineMultipliersAndSpellCosts(NWN2ItemTemplate itemBlueprint, out float positiveMultiplierAmount, out float negativeMultiplierAmount, out float spellCosts)
        {
            negativeMultiplierAmount = 0f;
            positiveMultiplierAmount = 0f;
            spellCosts = 0f;
            float _firstSpell = 0f;
            float _secondSpell = 0f;
            foreach (NWN2ItemPropertyInfo propInfo in itemBlueprint.Properties)
            {
                float chargesPerUse = 0;
                float propertyCostValue = GetPropertyCost(propInfo);
                float subtypeCostValue = GetSubtypeCost(propInfo);
                float costValue = GetCostValue(propInfo, out chargesPerUse);
                // Row 15 is handled as a cast-spell property and feeds spellCosts instead of the
                // multiplier sums.
                if (15 == propInfo.PropertyName.Row)  //Cast spells calculation
                {
                    float spellCost = (propertyCostValue + costValue) * subtypeCostValue;
                    // chargesPerUse is at least 1 only for rows 2 to 6 of the charge cost table,
                    // so other spells are not scaled by charges.
                    if (chargesPerUse >= 1 && ((int)itemBlueprint.Charges) >= 1)
                    {
                        spellCost = spellCost * itemBlueprint.Charges / 50f;
                    }
                    // Every spell adds half its cost here; the top two are tracked so the end of
                    // the method can add more for them.
                    spellCosts += spellCost / 2;
                    if (spellCost > _firstSpell)
                    {
                        _secondSpell = _firstSpell;
                        _firstSpell = spellCost;
                    }
                    else if (spellCost > _secondSpell)
                    {
                        _secondSpell = spellCost;
                    }
                }
                else //default case to every other itemproperty
                {
                    float tmpMultiplier = 0;
                    // A property with a nonzero itempropdef cost uses that cost; otherwise its
                    // subtype cost is used with the same cost value.
                    if (Math.Abs(propertyCostValue) > 0)
                    {
                        tmpMultiplier = propertyCostValue * costValue;
                    }
                    else
                    {
                        tmpMultiplier = subtypeCostValue * costValue;
                    }
                    // A property whose row is in the negative list goes to the negative sum even
                    // when its product is positive, and values in each sum are added with their
                    // signs before squaring.
                    if (tmpMultiplier >= 0 && !IsNegativeProperty(propInfo.PropertyName.Row))
                    {
                        positiveMultiplierAmount += tmpMultiplier;
                    }
                    else
                    {
                        negativeMultiplierAmount += tmpMultiplier;
                    }
                }
            }
            //Damage reductions
            if (((System.Collections.CollectionBase)itemBlueprint.DmgReductions).Count > 0)
            {
                foreach (NWN2DmgReduction reductionInfo in itemBlueprint.DmgReductions)
                {
                    positiveMultiplierAmount += damageReductionCosts[(int)reductionInfo.DamageAmount];
                }
            }
            // With spells of 400, 200 and 100, the halves give 350 and this adds 200 + 50, for
            // 600: the top spell counts in full, the second at three quarters, the rest at half.
            if (spellCosts > 0)
            {
                spellCosts += _firstSpell / 2 + _secondSpell / 4;
            }
        }

        /// <summary>
        /// determines whether or not a particular property is "negative"
        /// </summary>
        /// <param name="propertyDefRow"></param>
        /// <returns></returns>
        private bool IsNegativeProperty(int propertyDefRow)
        {
            // These itempropdef rows send a property's value to the negative sum in
            // DetermineMultipliersAndSpellCosts.
            switch (propertyDefRow)
            {
                case 10:// Decreased AC
                case 21:// Decreased Ability Modifier
                case 24:// Damage Vulnerability
                case 27:// Decreased Spell Resistance
                case 28:// Decreased Damage
                case 29:// Decreased Enhancement Modifier
                case 49:// Spell Failure
                case 50:// Vulnerability
                    return true;
            }
            return false;
        }


        /// <summary>
        /// retrieves the cost value from the itempropdef.2da
        /// </summary>
        /// <param name="propInfo"></param>
        /// <returns></returns>
        private float GetPropertyCost(NWN2ItemPropertyInfo propInfo)
        {
            // A missing or unparsable cost gives 0, which makes the caller fall back to the
            // subtype cost.
            float cost = 0;
            TwoDAColumn costColumn = itemPropDefFile["Cost"];
            if (costColumn.IsPopulatedValue(propInfo.PropertyName.Row))
            {
                string sCost = costColumn.LiteralValue(propInfo.PropertyName.Row);
                try
                {
                    cost = (float)Convert.ToDouble(sCost, NumberFormatInfo.InvariantInfo);
                }
                catch { }
            }
            return cost;
        }
        /// <summary>
        /// retrieves the cost value from the subtype 2da for the specified proertyinfo
        /// </summary>
        /// <param name="propInfo"></param>
        /// <returns></returns>
        private float GetSubtypeCost(NWN2ItemPropertyInfo propInfo)
        {
            // Returns 0 when the property has no subtype table, the table has no Cost column, the
            // value is missing or parsing fails; for a cast-spell property a 0 here zeroes its
            // spell cost.
            float cost = 0;
            TwoDAColumn subtypeColumn = itemPropDefFile["SubTypeResRef"];
            if (subtypeColumn.IsPopulatedValue(propInfo.PropertyName.Row))
            {
                string subtype = (string)subtypeColumn.LiteralValue(propInfo.PropertyName.Row);
                if (subtype != null)
                {
                    TwoDAFile subTypeFile = TwoDAManager.Instance.Get(subtype);
                    // The lookup is gated on the property's cost value row, while the Cost value
                    // itself is read at the subtype row.
                    if (propInfo.CostValue.Row >= 0)
                    {
                        TwoDAColumn costColumn = subTypeFile["Cost"];
                        if (costColumn != null && costColumn.IsPopulatedValue(propInfo.Subtype.Row))
                        {
                            string sCost = costColumn.LiteralValue(propInfo.Subtype.Row);
                            try
                            {
                                cost = (float)Convert.ToDouble(sCost, NumberFormatInfo.InvariantInfo);
                            }
                            catch { }
                        }
                    }
                }
            }
            return cost;
        }

        /// <summary>
        /// retrieves the cost of the property from the table
        /// </summary>
        /// <param name="propInfo"></param>
        /// <param name="chargesPerUse"></param>
        /// <returns></returns>
        private float GetCostValue(NWN2ItemPropertyInfo propInfo, out float chargesPerUse)
        {
            chargesPerUse = 0;
            float cost = 0;
            // The cost table is loaded by the name that CostTable converts to as a string.
            TwoDAFile costValueTable = TwoDAManager.Instance.Get(propInfo.CostTable.ToString());
            if (propInfo.CostValue.Row >= 0)
            {
                //some special case 2da shit
                if (costValueTable.Name.ToUpper().Equals("IPRP_CHARGECOST.2DA"))
                {
                    // Rows 2 to 6 map to 5 down to 1; any other row leaves chargesPerUse at 0, and
                    // the caller only tests whether it is at least 1.
                    switch (propInfo.CostValue.Row)
                    {
                        case 2://2 Charges/Use
                            chargesPerUse = 5;
                            break;
                        case 3://3 Charges/Use
                            chargesPerUse = 4;
                            break;
                        case 4://4 Charges/Use
                            chargesPerUse = 3;
                            break;
                        case 5://5 Charges/Use
                            chargesPerUse = 2;
                            break;
                        case 6://Unlimited uses
                            chargesPerUse = 1;
                            break;
                    }
                }
                TwoDAColumn costColumn = costValueTable["Cost"];
                if(costColumn.IsPopulatedValue(propInfo.CostValue.Row))
                {
                    string sCost = costColumn.LiteralValue(propInfo.CostValue.Row);
                    try
                    {
                        cost = (float)Convert.ToDouble(sCost, NumberFormatInfo.InvariantInfo);
                    }
                    catch { }
                }
            }
            // Only zero is smaller in magnitude than float.Epsilon, and zero is not below 0, so a
            // missing, unparsable or zero cost becomes 1, leaving the products in the caller
            // nonzero.
            if (Math.Abs(cost) < float.Epsilon)
            {
                cost = (cost < 0 ? -1 : 1);
            }
            return cost;
        }

        /// <summary>
        /// gets the base multiplier from the infotable
        /// </summary>
        /// <param name="itemBlueprint"></param>
        /// <returns></returns>
        private float GetBaseMultiplier(NWN2ItemTemplate itemBlueprint)
        {
            // The default of 1.0 holds when the template has no base item, its row is negative,
            // the value is missing or it fails to parse.
            float baseMultiplier = 1.0f;
            TwoDAColumn multColumn = baseItemsFile["ItemMultiplier"];
            TwoDAReference localBP = itemBlueprint.BaseItem;
            if (localBP != null)
            {
                int localRow = localBP.Row;
                if(localRow >= 0 && multColumn.IsPopulatedValue(localRow) )
                {
                    string sMult = multColumn.LiteralValue(localRow);
                    try
                    {
                        baseMultiplier = (float)Convert.ToDouble(sMult, NumberFormatInfo.InvariantInfo);
                    }
                    catch { }
                }
            }
            return baseMultiplier;
        }

        /// <summary>
        /// gets the max stack size for this item
        /// </summary>
        /// <param name="itemBlueprint"></param>
        /// <returns></returns>
        private int GetMaxStack(NWN2ItemTemplate itemBlueprint)
        {
            int stackSize = itemBlueprint.StackSize;
            // A stack size of 0 or less counts as 1, so it cannot zero the cost in GetItemCost.
            if (stackSize < 1)
            {
                stackSize = 1;
            }
            return stackSize;
        }
    }
}
