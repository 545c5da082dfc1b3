/// <summary>
/// Something that starts a map animated sequence on request.
/// </summary>
public interface IMapAnimatedSequenceController
{
    void StartAnimatedSequence();
}
