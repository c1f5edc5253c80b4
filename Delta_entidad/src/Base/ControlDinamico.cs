/*
 * Lets dynamic member access on a TipoBase read and write named values through its TryGetValue and
 * SetValue methods, not only its compiled members. A get calls TryGetValue and turns to the
 * binder's fallback when no value is found. A set calls SetValue and yields the assigned value.
 * The dynamic member names come from GetKeys.
 */
using System;
using System.Dynamic;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace Delta_entidad.Base
{
    public class ControlDinamico : DynamicMetaObject
    {
        public ControlDinamico(Expression expression, TipoBase value)
            : base(expression, BindingRestrictions.Empty, value)
        {
        }

        public override DynamicMetaObject BindGetMember(GetMemberBinder binder)
        {
            Expression self = this.Expression;
            Expression restrictedSelf;
            ConstantExpression name = Expression.Constant(binder.Name);
            ParameterExpression temp = Expression.Variable(typeof(object));
            // Calls TryGetValue(name, out temp) on the object cast to TipoBase, and its Boolean
            // result picks the branch in the condition below.
            MethodCallExpression tryGetMemberCall = Expression.Call(Expression.Convert(self, typeof(TipoBase)),
                         typeof(TipoBase).GetMethod("TryGetValue"), name, temp);
            BlockExpression result = Expression.Block(
                    binder.FallbackGetMember(this).Expression,
                        Expression.Default(typeof(object)));
            restrictedSelf = Expression.Block(new[] { temp },
                        Expression.Condition(tryGetMemberCall, temp, result));
            // The rule is tied to this exact instance, so a different object reaching the same
            // call site is bound again.
            BindingRestrictions restriction = BindingRestrictions.GetInstanceRestriction(self, this.Value);
            return new DynamicMetaObject(restrictedSelf, restriction);
        }

        public override DynamicMetaObject BindSetMember(SetMemberBinder binder, DynamicMetaObject value)
        {
            Expression self = this.Expression;
            ConstantExpression name = Expression.Constant(binder.Name);
            UnaryExpression expObj = Expression.Convert(value.Expression, typeof(object));
            // The block ends with the converted value so the assignment expression returns what
            // was stored; the Convert boxes value types to object for SetValue.
            BlockExpression result = Expression.Block(
               Expression.Call(Expression.Convert(self, typeof(TipoBase)), typeof(TipoBase).GetMethod("SetValue"), name, expObj),
                expObj);

            BindingRestrictions restriction = BindingRestrictions.GetTypeRestriction(self, typeof(TipoBase));


            return new DynamicMetaObject(result, restriction);
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return ((TipoBase)this.Value).GetKeys();
        }
    }
}
