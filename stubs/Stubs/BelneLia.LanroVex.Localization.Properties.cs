// Stand-in for the maker's localization library (BelneLia.LanroVex.Localization.Properties): the
// embedded neural-network training template, one setting a line, each value a %TOKEN% that
// APTrainModel fills in.
namespace BelneLia.LanroVex.Localization.Properties
{
    public partial class Resources
    {
        private const string MergeNNTemplate =
@"INPUTDATA = %INPUTDATA%
OUTDESCDATA = %OUTDESCDATA%
GENOUTDATA = %GENOUTDATA%
SAVETONN = %SAVETONN%
INPUTNN = %INPUTNN%
OUTPUTNN = %OUTPUTNN%
INPUTEXC = %INPUTEXC%
OUTPUTEXC = %OUTPUTEXC%
RUNIDEXC = %RUNIDEXC%
TRAINSETEXC = %TRAINSETEXC%
WORKINGDIR = %WORKINGDIR%
THREADS = %THREADS%
CONVENTION = %CONVENTION%
NTRAINVAR = %NTRAINVAR%
TRAINFRAC = %TRAINFRAC%
EPOCHS = %EPOCHS%
LEARNRATE = %LEARNRATE%
TRYLR = %TRYLR%
BATCHSIZE = %BATCHSIZE%
FITTYPE = %FITTYPE%
FITSCALE = %FITSCALE%
HUBERDELTA = %HUBERDELTA%
CYCLES = %CYCLES%
DECAYRATE = %DECAYRATE%
RRSTOP = %RRSTOP%
NSTOPS = %NSTOPS%
LRMULT = %LRMULT%
SHUFFLE = %SHUFFLE%
VIPTRIAL = %VIPTRIAL%
MOMENTUM = %MOMENTUM%
BETA1 = %BETA1%
BETA2 = %BETA2%
EPS = %EPS%
VALIDWEIGHT = %VALIDWEIGHT%
NUMTRY = %NUMTRY%
TRYCYCLE = %TRYCYCLE%
LAYERS = %LAYERS%
RESTORE = %RESTORE%
RESTOREFROMNN = %RESTOREFROMNN%
";

        public static byte[] MergeNN
        {
            get { return System.Text.Encoding.ASCII.GetBytes(MergeNNTemplate); }
        }
    }
}
