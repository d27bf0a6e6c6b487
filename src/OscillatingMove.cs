/*
 * Shakes the object along one axis by writing a damped sine offset into its local position each
 * frame while active. StartMove resets the clock and the small-step counter and flips _canMove, so
 * a call made during motion stops it instead of restarting it. Oscillation computes
 * amplitude·sin(2π·frequence·t)/e^(decay·t) and counts frames whose change is under minVelocity;
 * the motion ends once that count has passed maxMVTimes. Update maps the value onto x or y with a
 * sign set by moveSide, and sets local z to 0.
 */
using UnityEngine;

public class OscillatingMove : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Амплитуда. Модуль максимального отклонения тела от положения равновесия. Чем больше амплитуда, тем сильнее будет изменятся переменная.")]
    private float amplitude = 1.0f;

    [SerializeField]
    [Tooltip("Коэффициент затухания. Чем больше коэффициент, тем быстрее затухнут колебания.")]
    private float decay = 0.4f;
    
    [Tooltip("Частота колебания. Чем больше частота колебания, тем чаще колеблется, кто бы мог подумать только. На графике частота равна трём (3).")]
    [SerializeField]
    private float frequence = 1.5f;

    [Tooltip("Минимальная допустимая разница между двумя кадрами. Это первый параметр (ниже второй), который не даёт циклу быть бесконечным. Не рекомендуется ставить ноль.")]
    [SerializeField]
    private float minVelocity = 0.2f;
    
    [Tooltip("Максимальное количество регистрации разницы меньше minVelocity. Чем больше число, тем меньше шанс, что колебания остановятся до значительного затухания, например, на пиках колебаний (самая верхняя граница по модулю).")]
    [SerializeField]
    private int maxMVTimes = 60;
    
    [Tooltip("Счетчик регистраций разницы меньше minVelocity")]
    [SerializeField]
    int mvt = 0;

    [SerializeField]
    private Match3Engine.Side moveSide;

    private bool _canMove = false;
    private float _startTime = 0;
    private float _t = 0.0f;
    private float _oscillatingVar = 0;


    private Transform _tr;

    public void StartMove(Match3Engine.Side side)
    {
        _tr = transform;
        moveSide = side;
        _startTime = Time.time;
        _t = 0.0f;
        _oscillatingVar = 0;
        mvt = 0;
        _canMove = !_canMove;
    }

    void Update()
    {
        if (_canMove)
        {
            Oscillation();

            switch (moveSide)
            {
                case Match3Engine.Side.Right:
                    _tr.localPosition = new Vector3(_oscillatingVar,
                        _tr.localPosition.y, 0);
                    break;
                // Left and Bottom negate the value, so the first swing heads toward the named
                // side, because sine is positive just after t = 0.
                case Match3Engine.Side.Left:
                    _tr.localPosition = new Vector3(-_oscillatingVar,
                        _tr.localPosition.y, 0);
                    break;
                case Match3Engine.Side.Top:
                    _tr.localPosition = new Vector3(_tr.localPosition.x,
                        _oscillatingVar, 0);
                    break;
                case Match3Engine.Side.Bottom:
                    _tr.localPosition = new Vector3(_tr.localPosition.x,
                        -_oscillatingVar, 0);
                    break;
                // Any other Side leaves the position untouched, while the timer still advances and
                // can still end the motion.
                default:
                    break;
            }
        }
    }
    
    void Oscillation()
    {
        float oscillatingVarOld = _oscillatingVar;
        _t += Time.deltaTime;
        // With the defaults, t = 1/6 s puts the sine at its peak of 1 and the divisor at e^(0.4/6)
        // ≈ 1.07, giving an offset of about 0.94.
        _oscillatingVar = amplitude * Mathf.Sin(_t * frequence * Mathf.PI * 2.0f)
                          / Mathf.Exp(_t * decay);

        // The counter is never reset during motion, so small steps add up rather than needing to
        // be consecutive, and with maxMVTimes 60 the motion stops on the 62nd one. With the
        // defaults the peak per-frame change at 60 fps is about 9.4/60 ≈ 0.16, below 0.2, so every
        // frame counts and the motion ends after about one second.
        if (Mathf.Abs(_oscillatingVar - oscillatingVarOld) < minVelocity && mvt > maxMVTimes)
        {
            // The last offset stays applied, and nothing returns the object to zero when the
            // motion ends.
            _canMove = false;
        }
        else
        {
            if (Mathf.Abs(_oscillatingVar - oscillatingVarOld) < minVelocity)
            {
                mvt++;
            }
        }
    }
}
