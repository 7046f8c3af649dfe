// SKELETON
public class UnengagedPlayerDetector
{
}
