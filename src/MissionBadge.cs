/// <summary>
/// One badge's setup. MissionCompletionKey is the local-storage counter whose value sets the badge
/// level; BadgeEffectPerLevel is the bonus percent each badge level adds.
/// </summary>
public class MissionBadge
{
	public string MissionCompletionKey;
	public int BadgeEffectPerLevel;
}
