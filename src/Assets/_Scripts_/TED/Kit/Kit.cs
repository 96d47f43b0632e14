/*
 * A weapon card that reuses PlayerCard's country fields for its property and derives its active
 * skill from its level and template.
 */
using UnityEngine;

/// <summary>
/// 武器类。
/// </summary>
public class Kit : PlayerCard
{
    /// <summary>
    /// 属性
    /// </summary>
    public string Property { get { return this.country; } set { this.country = value; } }
    /// <summary>
    /// 属性代码
    /// </summary>
    public string PropertyCode { get { return this.countryCode; } set { this.countryCode = value; } }

    /// <summary>
    /// Returns null when there is no template. The fast path takes Skills[Level] if that entry's
    /// Level equals the kit's level. Otherwise it scans from the end and returns the last skill
    /// whose Level is at or below the kit's level. For example, with skill levels [0, 2, 5] and
    /// level 3, index 3 is out of range, so the scan skips 5 and returns the level-2 skill. If no
    /// skill qualifies, it returns null.
    /// </summary>
    public Skill CurrentSkill
    {
        get
        {
            if (this.HeroTemplate == null)
            {
                return null;
            }

            if (this.HeroTemplate.Skills.Length > this.Level && this.HeroTemplate.Skills[this.Level].Level == this.Level)
            {
                return this.HeroTemplate.Skills[this.Level];
            }

            for (int i = this.HeroTemplate.Skills.Length - 1; i >= 0; i--)
            {
                if (this.HeroTemplate.Skills[i].Level <= this.Level)
                {
                    return this.HeroTemplate.Skills[i];
                }
            }

            return null;
        }
    }
}
