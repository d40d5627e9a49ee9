namespace data
{
	/// <summary>
	/// Field (hatake) bonus kinds that combinations (combination.txt hatakeParamType) add beyond the
	/// plain parameters 0-8 (see CombinationData.HATAKE_PARAM_TYPE*; Hatake.GetCombinationBonus index, 0..20).
	/// 12 = harvest-exp chance %, 15 = shelter from rain (animals stay healthy).
	/// </summary>
	public enum CmbCategory
	{
		/// <summary>9: growth keeps going to the end of each stage without farm work, ready fields offer photo spots (seasonal combos).</summary>
		FrameChanger = 9,
		/// <summary>10: growth speed bonus in %.</summary>
		KenkouInit = 10,
		/// <summary>16-20: +% of the base value of parameters 0-4 (BaseBonus + p).</summary>
		BaseBonus = 16,
	}
}
