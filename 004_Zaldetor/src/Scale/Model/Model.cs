/*
 * Describes scale models as small objects: each concrete class only returns its own fixed model
 * number, and ScaleModelBase supplies every other answer from the Version text it holds. The
 * nation is read from that text on each GetNation call through VERSION.GetNation, so Version has
 * to be assigned before the nation is asked for. The reported name comes from the runtime class,
 * so renaming a class changes what GetName returns.
 */
namespace Zaldetor.Scale.Model
{
    /// <summary>
    /// 저울 모델 정보 (ScaleDevice.GetScaleOfModel 이 모델 번호로 생성).
    /// </summary>
    public interface IModel
    {
        /// <summary>
        /// Settable, so the version text can be stored after the model object is created;
        /// ScaleModelBase reads it back in GetNation and GetVersion.
        /// </summary>
        string Version { get; set; }
    }

    /// <summary>
    /// Common part of the model classes: the model number, the link kind it is reached by and the
    /// version text ("firmware,data,nation") the scale was opened with.
    /// </summary>
    public abstract class ScaleModelBase : IScale, IModel
    {
        // 포장 성분 전송 최대 크기
        private const int INGREDIENT_SEND_SIZE = 2100;

        public string Version { get; set; }

        /// <summary>
        /// Each subclass returns its MODEL constant. The numbers do not follow one range (LP15 is
        /// 15, LP2 is 200, CL5000J is 5010, INDICATOR is 10001), so a model is told apart by
        /// comparing with these constants, not by a numeric band.
        /// </summary>
        public abstract int GetModel();

        public int GetKind()
        {
            // Same value for every model, and not virtual, so no subclass can change it.
            return Default.NOTHING;
        }

        public int GetNation()
        {
            // Parsed from Version on every call rather than cached, so a new Version value changes
            // the result at once.
            return VERSION.GetNation(Version);
        }

        /// <summary>
        /// Virtual so a model could report another limit, but no class here overrides it, so all of
        /// them return 2100.
        /// </summary>
        public virtual int GetIngredientSendSize()
        {
            return INGREDIENT_SEND_SIZE;
        }

        public string GetName()
        {
            // Simple name of the runtime class: an instance of CL5200J reports "CL5200J", not
            // "ScaleModelBase".
            return GetType().Name;
        }

        public string GetVersion()
        {
            return Version;
        }
    }

    public class CL3000 : ScaleModelBase
    {
        public const int MODEL = 3000;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class CL5000 : ScaleModelBase
    {
        public const int MODEL = 5000;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class CL5000J : ScaleModelBase
    {
        public const int MODEL = 5010;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class CL5200 : ScaleModelBase
    {
        public const int MODEL = 5200;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class CL5200J : ScaleModelBase
    {
        public const int MODEL = 5210;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class CL5500 : ScaleModelBase
    {
        public const int MODEL = 5500;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class CL7000 : ScaleModelBase
    {
        public const int MODEL = 7000;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class CL7200 : ScaleModelBase
    {
        public const int MODEL = 7200;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class LP15 : ScaleModelBase
    {
        public const int MODEL = 15;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class LP16 : ScaleModelBase
    {
        public const int MODEL = 16;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class LP17 : ScaleModelBase
    {
        public const int MODEL = 17;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class LP2 : ScaleModelBase
    {
        public const int MODEL = 200;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class LP2N : ScaleModelBase
    {
        public const int MODEL = 210;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class CT100 : ScaleModelBase
    {
        public const int MODEL = 100;

        public override int GetModel()
        {
            return MODEL;
        }
    }

    public class INDICATOR : ScaleModelBase
    {
        /// <summary>
        /// Highest model number here; it sits well above the CL and LP numbers.
        /// </summary>
        public const int MODEL = 10001;

        public override int GetModel()
        {
            return MODEL;
        }
    }
}
