namespace tk2dRuntime
{
/// <summary>
/// Interface to support forcing atlas rebuild at start up.
/// </summary>
public interface ISpriteCollectionForceBuild
{
	/// <summary>
	/// True if this object depends on the given sprite collection and must rebuild with it.
	/// </summary>
	bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
	void ForceBuild();
}
}
