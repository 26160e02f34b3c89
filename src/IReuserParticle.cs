/// <summary>
/// The owner a BTParticle hands itself back to when its fade is over.
/// </summary>
public interface IReuserParticle
{
	void TrashParticle(BTParticle particle);
}
