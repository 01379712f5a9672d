// Stand-in for the maker's training and documentation launcher (BelneLia.AESTraining.AESTrainingDoc):
// opens the training and the online documentation of a product; there is no training site here.
namespace BelneLia.AESTraining.AESTrainingDoc
{
    public partial class AESTrainingDoc
    {
        public void OpenTraining(string applicationName, string externalVersion)
        {
        }

        public void OpenDocumentation(string applicationName, string topic, string helpFile, string internalVersion, string externalVersion)
        {
        }
    }
}
