// SKELETON
public class CleanDriverDetector
{
}
