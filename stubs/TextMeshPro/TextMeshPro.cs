// Stand-in for TMPro.TextMeshPro (TextMesh Pro): the concrete text component that hosts add.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
